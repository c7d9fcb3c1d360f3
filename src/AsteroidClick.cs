using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Tap target for one asteroid. Its state lives in PlayerPrefs under the id from AsteroidRes:
/// id+"res", id+"startRes", id+"timeElapsed", and id itself, which is set to 3 on a tap and 4 once
/// destroyed.
/// </summary>
public class AsteroidClick : MonoBehaviour {

	//la scritta per  le resorce nae gios row sulla sx dello schermo
	public Text resurcesDisplay; 
	//resorce quantity
	public decimal resurces = 0;
	//the multiplier resource for the player each click
	public decimal resurcesPerClick;
	//multiplier valu if the player trigger acustom multyimeplyer
	private int multiplyer;
	//boolean value to controll of ther is to much resurces, if there's too much resurces they stop add
	private bool endResurces = false;
	//prefab for the testo resorce miningvalue spawn
	public Transform numberSpawn;
	//asset with the testo tht appear with tap mining value
	public GameObject prefab;
	//click counter
	int clickCount=0;
	//resorcec cli trigger that actived the multiplyer
	public int multiplyerTrigger;
	//the multiplyer resurce value that append with multyplyer trigger
	public int multiplyerValue;
	//the multipler activation time
	public float multiplyTime;


	

	//quando il player clicca
	private string id;
	private const string resourceTag = "Resources";
	//la versione a schermo del numero che apprare al momento del click
	Vector3 mouse;
	//prende il metodo del miningvalue e lo aggiunge alla differenza di mouse random
	public TextMesh textClickValue;
	//tempo passato dal start del moltiplicatore
	float elapsedMultiplyTime;
	//boolean che mi controlla se è un asteroide o noi
	public bool isAsteroid;
	public string asteroidName;
	public float startRes;
	public float res;
	public Text resT;

	//apparenza quadratino distruzione asteroide
	public Sprite sp1;
	public Sprite sp2;
	public Sprite sp3;
	public Sprite sp4;
	//oggetti per animazione che gestiscono fuoco,fumo ecc.
	public GameObject effectsActivator1;
	public GameObject effectsActivator2;
	public GameObject effectsActivator3;
	public GameObject effectsActivator4;
	public GameObject effectsActivator5;
	public GameObject effectsActivator6;
	public GameObject effectsActivator7;
	public GameObject effectsActivator8;
	public GameObject effectsDeActivator;

	//timer esplosione asteroide
	float destroyTimer;
	//caselle distruzione asteroide
	public Sprite d1;
	public Sprite d2;
	public Sprite d3;
	public Sprite d4;
	public Sprite d5;
	public Sprite d6;
	//suoni distruzine numer o asteroe
	public AudioClip audioD1;
	public AudioClip audioD2;
	public AudioClip audioD3;
	public AudioClip tap1;
	public AudioClip tap2;
	public AudioClip tap3;
	//il suono che viene fuori con il tap
	int audiorandom;
	//colliename per la scritta che si allarga a seconda del numero che viene fuori con il tap
	public RectTransform  rect;
	//prefab che appare al click come una rupia
	public GameObject Rupee ;
	//coundown al termine del timer
	public GameObject blockCountDown;
	//quadrato che copre il conto uan volta terminato il cconto
	public GameObject countOff;
	//per impostare il valore di partenza MININGVALUE
	const string miningValue = "Miningvalue";
	//randomizzazione dell'asteroide per il prefab
	Vector3 random = new Vector3(0f,0f,0f);
	Vector3 random2 = new Vector3(0f,0f,0f);
	//tempo per il randomize neraestem
	float shakeBlock=0f;
	public Text timer;


	//cicli per secondo
	float cpps;
	public float[] cpsClicks;
	float cpsTimer;

	float resetMultiplyer;
	void Start() {
		// Integer division: 0 or 1 resets give 1, 2 or 3 give 2, 4 or 5 give 3.
		resetMultiplyer = PlayerPrefs.GetInt ("ResetNumbers") / 2 + 1;
		cpps = 0f;
		// Thirteen slots of 0.2 seconds each. Taps add into slot 12, the newest.
		cpsClicks = new float[13];
		cpsTimer = 0;
		//tempo distruzione anim asteroide
		destroyTimer = 0.6f;
		//---GetSaveResources()la prossima linea carica su resorces tutte le resources accumulate fino ad ora dal player
		resurces = SaveManager.sm.GetSaveResources();
		//la funzione resorce chiama la variabile reosurcesperclick chiamata sotto nell'update la quale richiama gsmining value au riga 98
		//qui abbiamo 1 perchè non si puo moltiplicare per 0 la variabile multiplyre
		multiplyer = 1;
		//inizializzo il tempo passato ad inizio partita Multiplayer
		elapsedMultiplyTime = 0f;
		//inizilizzao a zero il click conut per terminal asteroidi
		clickCount = 0;
		//inizializzo la variabile che misura il tempo al termine dell'asteroide
		shakeBlock = 0f;


		id =GameObject.Find("AsteroidRes").GetComponent<AsteroidRes>().GetID();
		res = PlayerPrefs.GetFloat(id+"res");
		startRes = PlayerPrefs.GetFloat(id+"startRes");
		for (int i = 0; i < 13; i++) {
			cpsClicks[i] = 0;
		}

	}
	void Update() {
		cpsTimer += Time.deltaTime;

	
			//effettua i tap per sec facendo uno svanzamento eliminando il secondo piu vecchio
		if(cpsTimer>0.2f){
			cpsTimer=0;
			
			// Every 0.2 seconds the slots shift one place older and slot 12 starts empty.
			for (int i = 0; i < 12; i++) {
				cpsClicks[i]=cpsClicks[i+1];
			}
			cpsClicks[12] = 0;
		}
		float sum = 0;
		for (int i = 0; i < 13; i++) {
			sum += cpsClicks[i];
		}
		// All thirteen slots are summed, the one being filled too. The total is mined value, not
		// tap count: thirteen taps of 5 in the window give 65 / 2.6 = 25.
		cpps = sum/2.6f;
	


		float timeElapsed = PlayerPrefs.GetFloat (id + "timeElapsed");
		resurcesDisplay.text = "" + resurces.ToString("n0"); //questa la mostra a schermo
		textClickValue.text = "+" + (int) (resurcesPerClick);
		// A z of 5 puts the point five units in front of the camera.
		mouse = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5.0f));
		random= new Vector3(Random.Range (-1.9f, 1.9f), Random.Range (-1.9f, 1.9f),  -5f);

//-----DA QUI IN POI L'ASTEROIDE: 4 IMMAGINI DIVERSE IN BASE IN CHE FASE DELLA VITA TOCCA UN ASTEROIDE
		if (isAsteroid == true) {resT.text = ""+res;}
		//abbiamo diviso in 70%, 50% ,30% e 10% di vita e a secoda di quando si trova ci da un immagine diversa di asteroide che si sta distruggendo
		if(res/startRes*100 <= 70){
			this.GetComponent<SpriteRenderer>().sprite  = sp1;
			effectsActivator1.SetActive(true);
			effectsActivator2.SetActive(true);
		}if(res/startRes*100 <= 50){
			this.GetComponent<SpriteRenderer>().sprite  = sp2;
			effectsActivator1.SetActive(true);
			effectsActivator2.SetActive(true);
			effectsActivator3.SetActive(true);
			effectsActivator4.SetActive(true);

		}if(res/startRes*100 <= 30){
			this.GetComponent<SpriteRenderer>().sprite  = sp3;
			effectsActivator1.SetActive(true);
			effectsActivator2.SetActive(true);
			effectsActivator3.SetActive(true);
			effectsActivator4.SetActive(true);
			effectsActivator5.SetActive(true);
			effectsActivator6.SetActive(true);
		}if(res/startRes*100 <= 10){
			this.GetComponent<SpriteRenderer>().sprite= sp4;
			effectsActivator1.SetActive(true);
			effectsActivator2.SetActive(true);
			effectsActivator3.SetActive(true);
			effectsActivator4.SetActive(true);
			effectsActivator5.SetActive(true);
			effectsActivator6.SetActive(true);
			effectsActivator7.SetActive(true);
			effectsActivator8.SetActive(true);
		}
	//-----DA QUI IN POI LESPLOSIONE DEL'ASTEROIDE: 4 IMMAGINI DIVERSE IN BASE IN CHE FASE DELLA VITA TOCCA UN ASTEROIDE

		//sia il 0 che il max essendo minori uguali a 0.4 si occupano di tutta l'animazione,
		//il primo è appunto il più grande e nello stesso tempo si gestisce l'effetto countdown sopra esso
		if (destroyTimer <= 0.6f) {

			// destroyTimer only counts down here, while the asteroid is mined out or its time has
			// expired. The block stays reachable because the timer starts at 0.6 and never rises.
			if(res <= 0 || timeElapsed <=0){
				countOff.SetActive(false);
				blockCountDown.SetActive(false);
				PlayerPrefs.SetInt(id,4);
				destroyTimer -= Time.deltaTime;
				this.GetComponent<SpriteRenderer>().sprite = d1;
			}
		}
		// Each later block takes over 0.1 seconds further into the countdown, stepping from d1 to
		// d6 over 0.6 seconds; its clip plays once, in the frame the countdown passes its mark.
		if (destroyTimer <= 0.5f){
			
			if(res <= 0 || timeElapsed <=0){ 
				this.GetComponent<SpriteRenderer>().sprite = d2;
				//il suono avviene sia a 0.5 e 2 secondi levando il countODOWN
				if(Options.getSfx () && destroyTimer + Time.deltaTime > 0.5f){
					AudioSource.PlayClipAtPoint(audioD1, Vector3.zero);
				}
			}
		}
		if (destroyTimer <= 0.4f){ 
			if(res <= 0 || timeElapsed <=0){ 
				this.GetComponent<SpriteRenderer>().sprite = d3;
				//il suono avviene alla fine
				if(Options.getSfx () && destroyTimer + Time.deltaTime > 0.4f){
					AudioSource.PlayClipAtPoint(audioD2, Vector3.zero);
				}
			}
		}
		if (destroyTimer <= 0.3f){
			if(res <= 0 || timeElapsed <=0){ 
				this.GetComponent<SpriteRenderer>().sprite = d4;
				if(Options.getSfx () && destroyTimer + Time.deltaTime > 0.3f){
					AudioSource.PlayClipAtPoint(audioD3, Vector3.zero);
				}
			}
		}
		if (destroyTimer <= 0.2f){
			if(res <= 0 || timeElapsed <=0){ 
				this.GetComponent<SpriteRenderer>().sprite = d5;
				if(Options.getSfx () && destroyTimer + Time.deltaTime > 0.2f){
					AudioSource.PlayClipAtPoint(audioD1, Vector3.zero);
				}
			}
		}
		if (destroyTimer <= 0.1f){
			if(res <= 0 || timeElapsed <=0){ 
				this.GetComponent<SpriteRenderer>().sprite = d6;
				if(Options.getSfx () && destroyTimer + Time.deltaTime > 0.1f){
					AudioSource.PlayClipAtPoint(audioD3, Vector3.zero);
				}
			}
		}
		// At zero the effects and the asteroid itself are deactivated, which stops this Update.
		if (destroyTimer <= 0f){
			//fine evento ESPLOSIONE
			if(res <= 0 || timeElapsed <=0){ 
				if(Options.getSfx ()){
					AudioSource.PlayClipAtPoint(audioD1, Vector3.zero);
				}
				//disattiviamo l'asteroide e le sue foci augmentrative
				effectsDeActivator.SetActive(false);	
				this.gameObject.SetActive(false);

			}
		}
		//---FINE EVENTO DISTRUZIONE
		if (timeElapsed < 0)
		{
			// Clamped for display only; the saved value is not changed.
			timeElapsed = 0;
		}

		//TIMER
		string hours = "" + (int)(timeElapsed / 3600);
		string minutes = "" + (int)(timeElapsed / 60 % 60);
		string seconds = "" + (int)timeElapsed % 60;

		if (hours.Length < 2)
		{
			hours = "0" + hours;
		}

		if (minutes.Length < 2)
		{
			minutes = "0" + minutes;
		}

		if (seconds.Length < 2)
		{
			seconds = "0" + seconds;
		}
		timer.text = "" + hours + ":" + minutes + ":" + seconds;

		textClickValue.text = "+" + clickMiningValue();

	//SCRITTE EFFETTI CLICK
		//aumento spawn nbumero rupia a seconsa della quantità di risorse, tutto è messo in posizione caos
		if((float)(resurces)>= 10 && (float)(resurces)<= 99){
			rect.anchoredPosition = new Vector2(14,0);
		}
		if((float)(resurces)>= 100 && (float)(resurces)<= 1000){
			rect.anchoredPosition = new Vector2(19f,0);	
		}
		if((float)(resurces)>= 1000 && (float)(resurces)<= 10000){
			rect.anchoredPosition = new Vector2(24f,0);
		}
		if((float)(resurces)>= 10000 && (float)(resurces)<= 100000){
			rect.anchoredPosition = new Vector2(29f,0f);
		}
		if((float)(resurces)>= 100000 && (float)(resurces)<= 1000000){
			rect.anchoredPosition = new Vector2(34f,0f);
		}
		if((float)(resurces)>= 1000000 && (float)(resurces)<= 10000000){
			rect.anchoredPosition = new Vector2(39f,0);
		}
		if((float)(resurces)>= 10000000 && (float)(resurces)<= 100000000){
			rect.anchoredPosition = new Vector2(47f,0);
		}
		if((float)(resurces)>= 100000000 && (float)(resurces)<= 1000000000){
			rect.anchoredPosition = new Vector2(52f,0);	
		}
		if((float)(resurces)>= 1000000000 && (float)(resurces)<= 10000000000){
			rect.anchoredPosition = new Vector2(57f,0);
		}
		if((float)(resurces)>= 10000000000 && (float)(resurces)<= 100000000000){
			rect.anchoredPosition = new Vector2(62f,0f);
		}
		if((float)(resurces)>= 100000000000 && (float)(resurces)<= 1000000000000){
			rect.anchoredPosition = new Vector2(67f,0f);
		}
		if((float)(resurces)>= 1000000000000 && (float)(resurces)<= 10000000000000){
			rect.anchoredPosition = new Vector2(71f,0);
		}

		random2= new Vector3(Random.Range (-1.9f, 1.9f), Random.Range (-1.9f, 1.9f), 0);
		//EFFETTO SHAKE
		shakeBlock +=Time.deltaTime;
		//CAMERA RESET
		if(shakeBlock>=0.05f){
			Shaker.stop();
		}

	}
		
	public void Clicker() {
		PlayerPrefs.SetInt(id,3);
		//ogni click conta un count
		clickCount=clickCount+1;
		//se l'asteroide non è distrutto le risorse da aggiungere sono clickMiningValue() ----- e le risorse al momento attuale sull'asteroide tolgono clickminingValue()
		if (endResurces == false){
			// A tap subtracts the full value, so res can go below zero on the last tap. Once res
			// is under 1, taps return here after clickCount was incremented but before the
			// multiplier check and the tap sound.
			if(res >= 1){
				resurces = resurces + clickMiningValue();
				cpsClicks[12]= cpsClicks[12] + clickMiningValue();
				res = res - clickMiningValue();
				
			} else {
				return;
			}

			//faccio appari il Clone
			//spawn clone number
			Instantiate(prefab,mouse, Quaternion.identity);
			Instantiate(textClickValue,random, Quaternion.identity);//per spawnare il numero
			Instantiate(Rupee,random2, Quaternion.identity); // per lo spawn di un prefab che volevo mettere sul player

			//salviamo le risorse raccolte dal player e le faciamo visualizzare a schermo
			PlayerPrefs.SetFloat(id+"res",res);
			SaveManager.sm.SetSaveResources(resurces);

			//la funzione shake per vibrare la scritta al tap
			Shaker.shake(0.03f);
			shakeBlock=0;
		}

		//ogni multiplayerClick conta fa partire la coroutine al termine della qu
		if(clickCount % multiplyerTrigger == 0){
			multiplyer = multiplyerValue;
			StartCoroutine(multiplyerCoroutine());
		}
		// Range(0,3) yields 0, 1 or 2, one tap sound each.
		audiorandom = Random.Range (0, 3);
		if(audiorandom ==0 && Options.getSfx ()){
			AudioSource.PlayClipAtPoint (tap1, Vector3.zero);
		}
		if(audiorandom ==1&& Options.getSfx ()){
			AudioSource.PlayClipAtPoint (tap2, Vector3.zero);
		}
		if( audiorandom ==2&& Options.getSfx ()){
			AudioSource.PlayClipAtPoint (tap3, Vector3.zero);
		}
	}
	//funzione click con tap
	void OnMouseDown(){

		Clicker();


	}
	//funzione che controlla 5 * mining value 
	//se mining value è 0 if se da 0 * 5 rimane 0 cosi mineremmo per ogni tap 5 rupie.
	public int clickMiningValue(){
		// A mining value of 0 still pays 5 per tap, scaled by resets: 5 × 2 = 10 at
		// resetMultiplyer 2. A value of 3 pays 3 × 5 × 2 = 30. The value is truncated to int
		// before multiplying. While the multiplier window is open, the pay is multiplyerValue times.
		if(SaveManager.sm.GetSaveMiningValue() == 0){//if == 0 then mining value
			return ((int)  SaveManager.sm.GetSaveMiningValue()+5*(int)resetMultiplyer)*multiplyer;
		}else{
			
			return (int) (SaveManager.sm.GetSaveMiningValue())*5*(int)resetMultiplyer*multiplyer;//if not 0 then miningvalue * 5
		}
	}


	/// <summary>
	/// Each trigger starts its own coroutine. The first to finish sets multiplyer back to 1, even
	/// if a later window is still open.
	/// </summary>
	public IEnumerator multiplyerCoroutine(){
		yield return new WaitForSeconds(multiplyTime);
		multiplyer = 1;
	}

	public float GetCpps(){
		return cpps;
	}


}
