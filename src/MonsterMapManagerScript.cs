/*
 * Runs the monster timer in a scene that shows no monster, keeping the same PlayerPrefs keys as
 * the planet spawner in step. When the countdown ends it picks an ID, sets a death time 90 units
 * ahead and a position, and may show an alert. While a monster is alive, CheckTime polls each
 * second and ChangeColorRPS blinks the resources-per-second text. Once the deadline passes, the
 * keys are cleared and the next countdown starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterMapManagerScript : MonoBehaviour
{
    public float minSpawnRate;
    public float maxSpawnRate;
    public int enemyTime;
    public int enemiesNumber;
    public RectTransform resourcesPerSecond;


    private GameData gd;
    private bool canSpawnMonster = true;

    /// <summary>
    /// Awake overwrites any values set in the inspector with these defaults.
    /// </summary>
    void Awake()
    {
        this.enemyTime = 90;
        this.minSpawnRate = 120;
        this.maxSpawnRate = 180;
    }

    void Start()
    {
        this.gd = GameObject.Find("GameData").GetComponent<GameData>();
        this.resourcesPerSecond = GameObject.Find("ResourcePerSecond").transform.GetComponent<RectTransform>();
        this.resourcesPerSecond.GetComponent<Text>().color = Color.white;
    }

    /// <summary>
    /// Chooses between watching a live monster's deadline and starting the countdown to a new one.
    /// </summary>
    void Init()
    {
        if (PlayerPrefs.GetInt("CurrentMonsterID") > 0)
        {
            InvokeRepeating("CheckTime", 0, 1);
        }
        else
        {
            resourcesPerSecond.GetComponent<Text>().color = Color.white;
            this.CalculateTimeNextEnemySpawn();
        }
    }

    void CheckTime()
    {

        // After the deadline, the text returns to white, the polling stops and all monster keys
        // are zeroed.
        if (GameObject.Find("GameData").GetComponent<GameData>().getTimeStamp() > PlayerPrefs.GetInt("SpawnTimeStamp"))
        {
            resourcesPerSecond.GetComponent<Text>().color = Color.white;

            CancelInvoke("ChangeColorRPS");
            CancelInvoke("CheckTime");
            CancelInvoke("CurrentMonsterID");

            PlayerPrefs.SetInt("CurrentMonsterID", 0);
            PlayerPrefs.SetInt("SpawnTimeStamp", 0);
            PlayerPrefs.SetInt("CurrentMonsterPosition", 0);
            this.CalculateTimeNextEnemySpawn();
        }
    }

    /// <summary>
    /// A positive countdown saved earlier is reused; otherwise a new random delay of 120 to 180
    /// seconds is stored.
    /// </summary>
    void CalculateTimeNextEnemySpawn()
    {

        //time to spawn
        float spawnInSeconds = Random.Range(minSpawnRate, maxSpawnRate);
        if (PlayerPrefs.GetInt("NextSpawnEnemyInTime") <= 0)
        {
            PlayerPrefs.SetInt("NextSpawnEnemyInTime", (int)spawnInSeconds);            
        }
        else
            spawnInSeconds = PlayerPrefs.GetInt("NextSpawnEnemyInTime");
        Invoke("ScheduleNextEnemySpawn", spawnInSeconds);
    }

    /// <summary>
    /// Creates the monster record only as PlayerPrefs values. Calling Init afterward sees the new
    /// ID and starts deadline polling.
    /// </summary>
    void ScheduleNextEnemySpawn()
    {        
        this.MonsterNotification();
        
        InvokeRepeating("ChangeColorRPS", 0, 0.5f);
        // The integer Random.Range excludes its upper bound, so the +1 lets IDs run from 1 to
        // enemiesNumber.
        int monsterID = Random.Range(1, enemiesNumber + 1);

        PlayerPrefs.SetInt("CurrentMonsterID", monsterID);
        PlayerPrefs.SetInt("SpawnTimeStamp", GameObject.Find("GameData").GetComponent<GameData>().getTimeStamp() + this.enemyTime);
        // The position is an integer from -2 to 1.
        PlayerPrefs.SetInt("CurrentMonsterPosition", Random.Range(-2, 2));

        this.Init();
    }

    void MonsterNotification()
    {
        const string resetNumbers = "ResetNumbers";
        const string upgradeString = "upgradeUnlockerString";

        // The alert appears once upgradeUnlockerString reaches 12 before any reset, or always
        // after at least one reset.
        if ((PlayerPrefs.GetInt(upgradeString) >= 12 && PlayerPrefs.GetInt(resetNumbers) == 0) || PlayerPrefs.GetInt(resetNumbers) > 0)
        {
            SoundManager.sm.PlaySonarSound();

            GameObject alert = (GameObject)Resources.Load("NotificationMonster/NotificationMonster");
            GameObject monsterAlert = Instantiate(alert);
            monsterAlert.transform.SetParent(GameObject.Find("MessageMonster").transform);
            monsterAlert.transform.localPosition = new Vector3(0, 58.3f, 0);
            monsterAlert.transform.localScale = new Vector3(1.07f, 1.07f, 1.07f);
        }
    }

    void DecreaseTimeSpawn()
    {
        PlayerPrefs.SetInt("NextSpawnEnemyInTime", PlayerPrefs.GetInt("NextSpawnEnemyInTime") - 1);
    }

    /// <summary>
    /// While the boost multiplier is above 1 the text stays green. Otherwise it toggles between
    /// white and red on each call, every half second.
    /// </summary>
    void ChangeColorRPS()
    {
        if (GameObject.Find("GameData").GetComponent<GameData>().boostRps > 1)
        {
            resourcesPerSecond.GetComponent<Text>().color = new Color(0.2666667f, 0.8666667f, 0.4f);
        }
        else
        {
            if (resourcesPerSecond.GetComponent<Text>().color == Color.white)
                resourcesPerSecond.GetComponent<Text>().color = Color.red;
            else
                resourcesPerSecond.GetComponent<Text>().color = Color.white;
        }
    }

    //the sceneManager dont call the Start function, so i put it on update, I think its better than Multcanvas because every scene now needs to have it because it calls DontDestroyOnLoad

    void Update()
    {
        // Runs once after RPS first exceeds zero, and starts the shared countdown decrement each
        // second.
        if (gd.directGetCurrentRPS() > 0 && this.canSpawnMonster)
        {
            if (PlayerPrefs.GetInt("CurrentMonsterID") > 0)
            {
                InvokeRepeating("CheckTime", 0, 1);
                InvokeRepeating("ChangeColorRPS", 0, 0.5f);
            }
            this.Init();

            InvokeRepeating(("DecreaseTimeSpawn"), 0, 1);

            this.canSpawnMonster = false;
        }
    }
}
