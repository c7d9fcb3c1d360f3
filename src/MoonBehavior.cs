/*
 * Runs one moon mine whose state lives in PlayerPrefs under its MapInstantiator id: the id key
 * holds 3 once mining has been bought and 4 once it is exhausted, and id plus "mined",
 * "remaining", "level", "limit", "speed" and "notify" hold its figures. Start rebuilds the
 * level-based values and registers the moon in a numbered list for NotificationCenter; Update
 * rereads mined and remaining and redraws the panel. StartDrain buys the first level, Upgrade buys
 * more up to maxUpgrade, and AddRes moves the mined amount into click.resurces.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MoonBehavior : MonoBehaviour {
	public float res;
	public float resToDrain;
	float resToDrainBase;
	public float resTodrainMultip;
	public float count;
	public float startCost;
	public float multipValue;
	private float timeElapsed;
	public Image img;
	public int maxUpgrade;
	private int level;
	public float multip;
	public float multipBase;
	/// <summary>
	/// Set from res in Start before the saved remaining amount is loaded, so it keeps the full
	/// starting amount that percentages are measured against.
	/// </summary>
	private float resMax;
	bool startDrain;
	bool stopDrain;
	bool stopCount;
	private string id;
	private const string resourceTag = "Resources";
	public GameObject addResCanvas; //Inicio prefab
	public GameObject startDrainButton;
	public GameObject resExpiredIcon;
	public GameObject moonCanvas;
	public GameObject deactiveStart; // Botón comenzar mina
	public GameObject greenBox;
	public Click click;
	public Text resText; //Res quedan
	public Text countText; //Res minados
	public Text resMaxDisplay; //Capacidad
	public Text costDisplay; // Botón comenzar
	public Text levelDisplay; //Nivel
	public Text initialCostDisplay; //Coste mejora
	public Text rpm; //Velocidad
	public Text maxRes; //Máximo minable
	public Text maxLevel;
	public Image fillBar; //Llenar barra
	public GameObject textToDeactive;
	public GameObject newText;

    //Notificacion
    const string moonNumber = "moonNumber";
    const string idMoonObject = "moonObject";
    const string upgradeUnlockerString = "upgradeUnlockerString";

    //multiplier per level
    public float[] multRps;
	public float[] multCapac;
	public float[] multCost;

	//sonido
	public AudioClip startEup;
	public AudioClip collect;

	// Sonido NoBuy
	public AudioClip noBuy;

	// Off-time UI
	public GameObject offLineText;
	private bool offlineBool;
	private float offlieTimer;

    void Awake () {
    }

	// Use this for initialization
	void Start ()
	{
		offlieTimer = 0.5f; // Cada 0.5 seg solo
		timeElapsed = 0;
		resToDrainBase = resToDrain;
		id = GetComponentInParent<MapInstantiator>().id;
		count = 0;
		startDrain = false;
		stopCount = false;
		resMax = res;
		resMaxDisplay.text = ("" + resMax.ToString("n0"));
		// maxUpgrade is forced to 3 here, replacing any inspector value.
		maxUpgrade = 3;
		level = 0;
		initialCostDisplay.text = (""+ startCost.ToString("n0"));
		
		// State 3 means mining was bought earlier: the level is reloaded and capacity, cost factor
		// and speed are rebuilt from it the same way StartDrain and Upgrade compute them.
		if(PlayerPrefs.GetInt(id) == 3)
        {
			startDrain = true;
			startDrainButton.SetActive(false);
			deactiveStart.SetActive(false);
			level = PlayerPrefs.GetInt(id + "level");
			resToDrain = resToDrainBase;

			for (int i=0;i<level;i++){
				resToDrain = resToDrain*multCapac[i]; //incrementa el maximo por nivel
			}

			multipValue = 1;
			for (int i=0;i<level;i++)
			{
				multipValue = multipValue*multCost[i]; //incrementa el coste por nivel
			}

			// Speed is 0.05 plus 0.05 per level, e.g. level 2 gives 0.15, shown as 15% in rpm.
			multip = 0.05f;
			for (int i=0;i<level;i++){ //incrementa la velocidad por nivel
				multip+= 0.05f;
			}
		}

		if(PlayerPrefs.GetInt(id) == 4) {
		}

        //Notificacion
        bool exists = false;
        // Moons are listed as moonObject1..moonObjectN with N under moonNumber; a match restores
        // the saved mined and remaining amounts, otherwise the moon is appended as entry N+1 with
        // its starting figures.
        for (int i = 1; i < PlayerPrefs.GetInt(moonNumber) + 1; i++)
        {
            if (PlayerPrefs.GetString(idMoonObject + i) == id) //Buscamos obj en la lista de obj creados en PlayerPrefs
            {
                count = PlayerPrefs.GetFloat(id + "mined");
                res = PlayerPrefs.GetFloat(id + "remaining");
                exists = true;
                break;
            }
        }

        if (!exists) //Si es nuevo objeto lo añadimos a la lista y aumentamos el num de objetos
        {
            int moonsCreated = PlayerPrefs.GetInt(moonNumber);
            PlayerPrefs.SetString(idMoonObject + (moonsCreated + 1), id);
            PlayerPrefs.SetInt(moonNumber, moonsCreated + 1);
            PlayerPrefs.SetFloat(id + "limit", resToDrain);
            PlayerPrefs.SetFloat(id + "mined", count);
            PlayerPrefs.SetFloat(id + "remaining", res);
            PlayerPrefs.SetInt(id + "notify", 0);
            GameObject.Find("NotificationCenter").GetComponent<NotificationCenter>().updateValues();
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
		timeElapsed += Time.deltaTime;
		offlieTimer -= Time.deltaTime;

		// timeElapsed is never reset, so after the first 0.2 seconds count and res are reread from
		// PlayerPrefs every frame and the stored values drive the panel.
		if(timeElapsed >= 0.2)
		{
			count = PlayerPrefs.GetFloat(id + "mined");
			res = PlayerPrefs.GetFloat(id + "remaining");
		}


		if (startDrain)
		{
			// Reaching capacity shows the collect box and the progress prefab and hides the
			// offline text.
			if (count >= resToDrain)
			{
				greenBox.SetActive(true);
				stopDrain = true;
				addResCanvas.SetActive(true); //Se actua el prefab de progress
				offLineText.SetActive(false);
			}
			else
			{
				offLineText.SetActive(true);
			}

			//cambiar color
			if (res <= 0)
			{
				stopCount = true;
				res = 0;
				offLineText.SetActive(false);
			}

			// Both thresholds are checked in order, so at or below 20% red overrides yellow; e.g.
			// res 150 of resMax 1000 is 15% and ends red.
			if ((res / resMax * 100) <= 50)
			{
				img.color = Color.yellow;
			}

			if ((res / resMax * 100) <= 20)
			{
				img.color = Color.red;
			}

			resText.text = (""+((Mathf.Round(((res / resMax) * 100)))).ToString("n0") + "%");
			countText.text = (""+((Mathf.Round(count)).ToString("n0")));

			levelDisplay.text = (""+level);
		}

		costDisplay.text = (""+(startCost * multipValue).ToString("n0"));

		rpm.text = ("" + multip*100 + "%");

		maxRes.text = ("" + (Mathf.Round(resToDrain)).ToString("n0"));

		if (level < maxUpgrade)
		{
			costDisplay.text = ("" + (startCost * multipValue).ToString("n0"));
		}

		// At maxUpgrade the cost text is blanked and the localised "maxed" label shown.
		if(level >= maxUpgrade)
		{
			costDisplay.text = ("");
			maxLevel.text = LanguageManager.Instance.GetLocalizedString("maxed");
		}

		fillBar.fillAmount = (count / resToDrain);

	}

	public void AddRes() //add resources mine moon
	{
		SoundManager.sm.PlayClickAudio();
		
        // The mined amount is rounded before being added; then count, the stored mined value and
        // the notify flag are reset and NotificationCenter refreshed.
        click.resurces += (decimal)Mathf.Round(count);
        SaveManager.sm.SetSaveResources(click.resurces);
        count = 0;
        
		if(Options.getSfx())
		{
			AudioSource.PlayClipAtPoint(collect, new Vector3(0,0,0));
		}

        //Notificacion
        PlayerPrefs.SetFloat(id + "mined", count);
        PlayerPrefs.SetInt(id + "notify", 0);
        GameObject.Find("NotificationCenter").GetComponent<NotificationCenter>().updateValues();

        stopDrain = false;
		greenBox.SetActive(false);

		// An empty moon is marked state 4, shows its expired icon, lets PlanetsActivator react,
		// and hides both its canvas and itself.
		if (res <= 0)
		{
			PlayerPrefs.SetInt(id, 4);
			resExpiredIcon.SetActive(true);
			GameObject.Find("PlanetsCollector").GetComponent<PlanetsActivator>().activate();
			moonCanvas.SetActive(false);
			this.gameObject.SetActive(false);
		}

		// These steps move upgradeUnlockerString from 8 to 9 on collection; StartDrain moves it
		// from 7 to 8.
		if(PlayerPrefs.GetInt(upgradeUnlockerString) == 8) {
			PlayerPrefs.SetInt(upgradeUnlockerString, 9);
		}

		if(PlayerPrefs.GetInt(upgradeUnlockerString) == 9) {
			textToDeactive.SetActive(false);
			newText.SetActive(true);
		}

	}

	public void StartDrain()
	{
		SoundManager.sm.PlayClickAudio();
		// Costs startCost only; if resources fall short, only the noBuy sound plays and nothing
		// changes.
		if (click.resurces >= (decimal)(startCost))
		{
			if(Options.getSfx())
			{
				AudioSource.PlayClipAtPoint(startEup, new Vector3(0,0,0));
			}
			click.resurces = click.resurces - (decimal)(startCost);
			startDrain = true;
			PlayerPrefs.SetInt(id, 3);
			// Starting counts as the first level: level becomes 1, capacity resToDrainBase*multCapac[0]
			// as a reload computes it, speed 0.10 and the next cost is startCost*multCost[0].
			level = level + 1;
			resToDrain = resToDrainBase;
			for (int i = 0; i < level; i++) //incremento la capacidad
			{
				resToDrain = resToDrain * multCapac[i];
			}
			multip = 0.05f;

			for (int i = 0; i < level; i++) //incremento la velocidad
			{
				multip = multip + 0.05f;
			}

			multipValue = 1;
			for (int i = 0; i < level; i++) //incremento el precio multiplicandolo
			{
				multipValue = multipValue * multCost[i];
			}

            // Level, limit and speed are saved before NotificationCenter is refreshed; Start reads
            // the level back on the next load.
            PlayerPrefs.SetInt(id + "level", level);
            PlayerPrefs.SetFloat(id + "limit", resToDrain);
            PlayerPrefs.SetFloat(id + "speed", multip);
            GameObject.Find("NotificationCenter").GetComponent<NotificationCenter>().updateValues();
			startDrainButton.SetActive(false);
			deactiveStart.SetActive(false);

			if(PlayerPrefs.GetInt(upgradeUnlockerString) == 7) {
				PlayerPrefs.SetInt(upgradeUnlockerString, 8);
			}

		}
		else
		{
			if(Options.getSfx())
			{
				AudioSource.PlayClipAtPoint(noBuy, new Vector3(0,0,0));
			}
		}
	}

	public void Upgrade()
	{
		SoundManager.sm.PlayClickAudio();
		// Allowed while level is at most maxUpgrade-1, so level tops out at 3; the price is
		// startCost*multipValue, e.g. startCost 500 with multCost {2,3} at level 2 costs 500*6 =
		// 3000.
		if (click.resurces >= (decimal)(startCost)*(decimal)(multipValue) && level <= (maxUpgrade-1))
		{
			click.resurces = click.resurces - (decimal)(startCost)*(decimal)(multipValue);
			SaveManager.sm.SetSaveResources(click.resurces);
			if(Options.getSfx())
			{
				AudioSource.PlayClipAtPoint(startEup, new Vector3(0,0,0));
			}
			level = level + 1;
			resToDrain = resToDrainBase;
			for (int i=0;i<level;i++){
				resToDrain = resToDrain*multCapac[i]; //incrementa el maximo por nivel
			}
			PlayerPrefs.SetFloat(id + "limit", resToDrain);

			multipValue = 1;
			for (int i=0;i<level;i++)
			{
				multipValue = multipValue*multCost[i]; //incrementa el coste por nivel
			}

			multip = 0.05f;
			for(int i=0;i<level;i++){ //incrementa la velocidad por nivel
			multip = multip + 0.05f;
			}
			PlayerPrefs.SetFloat(id + "speed", multip);
            GameObject.Find("NotificationCenter").GetComponent<NotificationCenter>().updateValues();
			PlayerPrefs.SetInt(id + "level", level);
		}
		else if (click.resurces <= (decimal)(startCost)*(decimal)(multipValue) && level <= (maxUpgrade-1))
		{
			if(Options.getSfx())
			{
				AudioSource.PlayClipAtPoint(noBuy, new Vector3(0,0,0));
			}
		}
	}
}
