using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Shows the comet countdown for one asteroid. It never advances the saved timers itself; it only
/// reads id+"timestart" and id+"timestop" from PlayerPrefs.
/// </summary>
public class AsteroidLoader : MonoBehaviour {
	public Text infos;
	float timeToElapseWait;
	//tempo in cui è su 00 funzione timestart / timestop
	public float timeToElapseWaitFull;
	float timeToElapseGo;
	public float timeToElapseGoFull;
	//questo corrisponde sempre al loader in secondi ma rimane qella utile a fare i conti lo abbiamo messo cosi perchè dovevamo mettere la condizione raggiunto il minimo o il massimo rimane fisso a 5
	float timeElapsed;
	//usato per capire se attivare il loader
	float activationTime;
	public bool loaderActivation;
	//è la barra verde loader
	public GameObject loader;
	//loader comet swarm (scritta)
	public Text scritta;
	//il quadrato verde dietro il loader comet swarm
	public GameObject greenBox;
	//id del asteroide
	public string id;
	//usato dal gameobject notifycenter
	private const string meteorNumber = "meteorNumber";
	//usato dal gameobject notifycenter
	private const string idMeteorObject = "meteorObject";

	// Use this for initialization
	void Start () {
		//azzeramento tempo primla del tempo apertura/chiusura passaggio
		timeToElapseGo =  timeToElapseGoFull;
		timeToElapseWait = timeToElapseWaitFull;
		//istanziazione booleano
		bool alreadyRegistered = false;
		//cicliamo pramaetro numero di meteore inviate nella partita che si sta giocando
		for(int i = 1; i< (PlayerPrefs.GetInt(meteorNumber)+1);i++){
			//se l'idi setti id è uguale a quello dell'oggetto meteore in posizione i allora abbiamo già fato partire la scadennza di quell'id dell'asteroide
			if(PlayerPrefs.GetString(idMeteorObject+i) == id){
				//immediato caso di esplosione in caso di god mode attivo si azzerao timetoelapsewait e incrementano 500 secondi a timetoelapesego
				//altriemnti sctatoa falso si inseirsce l'id dell'asteroide e 
				if (GameObject.Find("GameData").GetComponent<GameData>().godMode)// per rendere subito kill count 1
				{
					// The saved list is 1-based, meteorObject1 to meteorObject{meteorNumber}. A
					// match means this asteroid is already registered, so its saved timers are
					// restored. God mode instead opens the passage now with 500 seconds left.
					timeToElapseWait = 0f;
					timeToElapseGo = 500f;
				}else{
					//in caso nomrale prende il tempo attuale salvato dell'asteorie in questione attraverso l'id
					timeToElapseWait = PlayerPrefs.GetFloat(id+"timestart");
					timeToElapseGo = PlayerPrefs.GetFloat(id+"timestop");
				}
				//asteroide gia inizilizato --- non è una cominicazione ma una scritta dal player
				alreadyRegistered = true;
				break;
			}
		}
		//salviamo nuovi dati della scadenza
		PlayerPrefs.SetFloat(id+"beforeAway",timeToElapseGoFull);
		PlayerPrefs.SetFloat(id+"beforeAppear",timeToElapseWaitFull);

		//se non è stato inizilizato l'asteroide il player si vedra spawnare la cometa di notifica aumenta il numero delle comete presenti
		if(!alreadyRegistered){
			//prende il numero di comete
			int val = PlayerPrefs.GetInt(meteorNumber);
			//aggiunge uno alle comete presenti facendo tutti i calcoli di notifica
			PlayerPrefs.SetInt(meteorNumber,val +1);
			//aggiungendo prima l'id del nuovo asteroide
			PlayerPrefs.SetString(idMeteorObject+(val+1),id);
			//e poi impostando i vari parametri di inizializzazione
			//millisecondi di setupw
			PlayerPrefs.SetFloat(id+"timestart",0);
			//timetogo corrisponde al loader verde
			PlayerPrefs.SetFloat(id+"timestop",timeToElapseGo);
			//cometa di notifica
			PlayerPrefs.SetFloat(id+"notify",1);
			//attaiviamo la cometa di notifica
			GameObject.Find("NotificationCenter").GetComponent<NotificationCenter>().updateValues();
		}

		//disattiviamo il loader
		loaderActivation = false;
		//inizializziamo a 0 il tempo passato altrimenti al cambio di canvas il timer si sminchiava
		timeElapsed = 0;

	}
		
	// Update is called once per frame
	void Update () {
		//controlla se il tempo passato è minore rispetto a quello giusto
		if(timeToElapseWait >0){
			//immediati cambiamenti di scritta
			scritta.text = "NEXT PASSAGE IN";
			scritta.color = Color.white;
			infos.color = Color.white;
			//otteniamo il tempo passato da quando l'asteroide è stato inizializzato da timetoelapsewait
			string hours = ""+ (int)timeToElapseWait /3600;
			string minutes = ""+ ((int)timeToElapseWait / 60) % 60;
			string seconds = ""+ (int)timeToElapseWait % 60;

			//se sono minutri di 10 armatura
			if(hours.Length < 2){
				hours = "0" + hours;
			}
			if(minutes.Length < 2){
				minutes = "0" + minutes;
			}
			if(seconds.Length < 2){
				seconds = "0" + seconds;
			}
			//setta il texto con i dati ricavati sopra
			infos.text= ""+hours+":"+minutes+":"+seconds;
		} else {
			//modifiche awsetting cometa name del clone desprite
			scritta.text = LanguageManager.Instance.GetLocalizedString("comet_swarm_panel_2").ToUpper();
			scritta.color = Color.red;
			infos.color = Color.red;
			//se non abbiamo finito il timer di scadenza dell'asteroide processamento fie conteggio tempo appena detto sopra stavolta però il tempo di scadenza è timetogo
			string hours = ""+ (int)timeToElapseGo /3600;
			string minutes = ""+ ((int)timeToElapseGo / 60) % 60;
			string seconds = ""+ (int)timeToElapseGo % 60;

			if(hours.Length < 2){
				hours = "0" + hours;
			}

			if(minutes.Length < 2){
				minutes = "0" + minutes;
			}

			if(seconds.Length < 2){
				seconds = "0" + seconds;
			}

			infos.text= ""+hours+":"+minutes+":"+seconds;
		}

		//incremento del tempo da quando è iniziato l'asteorie
		timeElapsed = timeElapsed + Time.deltaTime;
		//mezzo secondo da quando è iniziato l'asteroide
		if(timeElapsed>=0.5f){
			//altrimenti copilmao nuovamente ili timer di scadenza avvicinanbosi visuivamente al conto allo
			if (GameObject.Find("GameData").GetComponent<GameData>().godMode){
				//codmode attivo è il tempo di scadenza è 0 quindi apparira una volta sola e poi esploderà
				timeToElapseWait =0f;
			}else{
				//non godmode è il timo di apparizione tempo comparsa e quello di entrata e uscita
				timeToElapseWait = PlayerPrefs.GetFloat(id+"timestart");
				timeToElapseGo = PlayerPrefs.GetFloat(id+"timestop");
			}
		}
		//quando subito arriva l'asteroide dppo l'apertura sei sesondi e poi scatena evento esplosione
		if(timeToElapseWait <= 0){
			//attiviamo lo spazio loader
			loader.SetActive(true);
			//e attiviamo anche il quadrato verde dietro comet swarm
			greenBox.SetActive(true);
		}
		//quando è finito comounque l'effetto scadenznam convezionalmente attaverso click 
		if(timeToElapseGo <= 0){
			//attiamo i box e non attivaiamo il loader nessuno evento è colleagto
			loader.SetActive(false);
			// This check runs after the wait check, so when both times are zero or less the loader
			// and green box end up hidden.
			greenBox.SetActive(false);
		}
	}
}
