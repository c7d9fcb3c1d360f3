/*
 * Runs one asteroid's countdown and resource display on the map, saving its state in PlayerPrefs
 * under keys that start with an id taken from the parent MapInstantiator. Start restores the
 * countdown and remaining resources and, the first time an id is seen, adds it to a numbered
 * registry of asteroids. Update rereads the saved countdown every 0.2 seconds and shows it as
 * hours, minutes and seconds, plus the remaining resources as a percentage. When the countdown
 * reaches zero, it starts the monster attack, shows the red cell and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class AsteroidMap : MonoBehaviour
{
    public Text resources;
    string id;
    public Text timer;
    public Text resDiplayer;
    public float PlanetRes;
    private float LeftPlanetRes;
    private float timeElapsed;
    public float timeToElapse;
    private bool resEnd;
    public GameObject loader;
    private const string asteroidNumber = "asteroidNumber";
    private const string idAsteroidObject = "asteroidObject";
    public GameObject greenBox;
    private float timeLoad;
    public GameObject canvasToClose;
    public GameObject cellaRossa;
    private const string cellarossa = "Cellarossa";


    // Use this for initialization
    void Start()
    {
        // This default can be replaced twice: first by a saved countdown, then by the saved
        // timeElapsed if the id is already in the registry.
        timeElapsed = timeToElapse;
        timeLoad = 0.0f;
        id = this.GetComponentInParent<MapInstantiator>().id;
        PlayerPrefs.SetFloat(id + "startRes", PlanetRes);
        if (PlayerPrefs.GetInt((this.gameObject.name) + "bool") == 0)
        {
            if (PlayerPrefs.GetInt(id+"started") != 0)
                timeElapsed = PlayerPrefs.GetFloat(id+"countdown");
        }

        resEnd = false;

        if (PlayerPrefs.GetInt(id) == 3)
            LeftPlanetRes = PlayerPrefs.GetFloat(id+"res");

        else
        {
            LeftPlanetRes = PlanetRes;
            PlayerPrefs.SetFloat(id+"res", LeftPlanetRes);
        }

        resDiplayer.text = "" + PlanetRes.ToString("n0");

        bool alreadySaved = false;
        int numero = PlayerPrefs.GetInt(asteroidNumber);
        // The registry is stored in keys asteroidObject1 to asteroidObjectN, with N stored under
        // asteroidNumber. A missing count reads as 0, so the loop is skipped and the id takes slot
        // 1.
        for (int i = 1; i <= numero; i++)
        {
            if (PlayerPrefs.GetString(idAsteroidObject + i) == id)
            {
                timeElapsed = PlayerPrefs.GetFloat(id+"timeElapsed");
                alreadySaved = true;
                break;
            }
        }

        if(!alreadySaved)
        {
            numero = PlayerPrefs.GetInt(asteroidNumber);
            PlayerPrefs.SetString(idAsteroidObject + (numero + 1), id);
            PlayerPrefs.SetInt(asteroidNumber, numero + 1);
            PlayerPrefs.SetFloat(id+"timeElapsed", timeElapsed);
            GameObject.Find("NotificationCenter").GetComponent<NotificationCenter>().updateValues();
        }
    }

    void Update()
    {
        timeLoad = timeLoad + Time.deltaTime;

        if (timeLoad >= 0.2f)
        {
            timeLoad = 0.0f;
            // The countdown is never decremented here; it is only reread from the value saved
            // under this id, so the display follows whatever is stored there.
            timeElapsed = PlayerPrefs.GetFloat(id+"timeElapsed");
            PlayerPrefs.SetInt(id + "started", 1);
        }

        if (timeElapsed <= 0)  //quando il primo asteroide presente scade parte l'attacco dei mostri
        {
            GameObject.Find("PlanetsCollector").GetComponent<PlanetsActivator>().activate();  //serve per far partire il primo attacco dei mostri
            cellaRossa.SetActive(true);
            PlayerPrefs.SetInt(cellarossa + id, 1);
            canvasToClose.SetActive(false);
            Destroy(this.gameObject);
        }

        if (timeElapsed >= 0)
            loader.SetActive(true);
        
        if (LeftPlanetRes <= 0)
            resEnd = true;

        string hInt = "";
        string minInt = "";
        string secInt = "";
        // Example: 3725 seconds gives 1 hour, 62 % 60 = 2 minutes and 5 seconds, which shows as
        // 01:02:05 after padding.
        hInt = "" + (int)(timeElapsed / 3600);
        minInt = "" + ((int)(timeElapsed / 60) % 60);
        secInt = "" + ((int)timeElapsed % 60);

        if (hInt.Length < 2)
            hInt = "0" + hInt;
        if (minInt.Length < 2)
            minInt = "0" + minInt;
        if (secInt.Length < 2)
            secInt = "0" + secInt;

        if (LeftPlanetRes / PlanetRes <= 0)
            resources.text = "0%";
        else
            resources.text = "" + Mathf.Round((LeftPlanetRes / PlanetRes) * 100) + "%";

        timer.text = "" + hInt + ":" + minInt + ":" + secInt;
    }
} 
