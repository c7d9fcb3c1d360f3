/*
 * Spawns the planet scene's monster and schedules the next one. It also drops coin monsters or
 * parachute power-ups. State is shared through PlayerPrefs keys with the map scene's monster
 * manager: the current monster ID, its death timestamp, its x position and a countdown to the next
 * spawn. Update runs once, after RPS first exceeds zero. It either restores a live monster,
 * expires it and schedules another, or schedules a fresh spawn. SpawnEnemy then records the ID,
 * the deadline and the position for later scenes.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class EnemySpawnerScript : MonoBehaviour
{
    public GameObject[] enemiesToSpawn;
    public GameObject cthulhuSpawn; 
    private GameObject nextEnemyToSPawn;

    public float minSpawnRateInSeconds;
    public float maxSpawnRateInSeconds;
    public float lifeEnemyTime;
    private GameData gd;

    /// <summary>
    /// Maps the saved monster ID to the prefab name loaded from Resources/MonsterPlanet. ID 0 means
    /// no monster.
    /// </summary>
    public Hashtable hMonsters;

    private bool canSpawnMonster = true;
    
    void Start()
    {
        this.gd = GameObject.Find("GameData").GetComponent<GameData>();
        this.minSpawnRateInSeconds = 120;
        this.maxSpawnRateInSeconds = 180;
        this.lifeEnemyTime = 90;

        this.hMonsters = new Hashtable();
        this.hMonsters.Add(0, "Nothing");
        this.hMonsters.Add(1, "Worm");
        this.hMonsters.Add(2, "Alien");
        this.hMonsters.Add(3, "Molboro");
        this.hMonsters.Add(4, "Cthulhu");
        this.hMonsters.Add(5, "Chuchu");
        this.hMonsters.Add(6, "Dragon");

        // The countdown is decremented every second and saved, so a wait left unfinished in one
        // scene resumes in the next.
        this.InvokeRepeating("DecreaseTimeSpawn", 0, 1);

        // Power-ups are only checked when the time manager uses an online timestamp. The first
        // check comes 30 to 119 seconds after start and later checks run every second.
        if (TimeManager.Instance.usingOnlineTimestamp)
            this.InvokeRepeating("ManageInstantiateWorldPowerUp", Random.Range(30, 120),1);
    }

    private void ManageInstantiateWorldPowerUp()
    {
        if (!GameObject.Find("GameData").GetComponent<GameData>().mcActive) return;

        // A power-up needs the stored next-allowed time to have passed and no monster, power-up or
        // UFO present.
        if (TimeManager.Instance.GetTimestamp() > ObscuredPrefs.GetDecimal("SpawnPowerUpInTime") && !GameObject.FindGameObjectWithTag("Monster") && !this.ExistPowerUp() && !this.ExistUfo() && GameObject.Find("GameData").GetComponent<GameData>().mcActive)
        {
            // 70% of the time a coin monster appears. Otherwise a parachute appears, but only when
            // no booster is active, and a coin monster replaces it if one is.
            if (Random.Range(0, 1.0f) < 0.7f)
                this.InstantiateCoinMonster();
            else
            if (BoosterManagerScript.bm.boosterActived.Count == 0)
                this.InstantiateParachute();
            else
                this.InstantiateCoinMonster();
        }

    }

    private void InstantiateCoinMonster(){
        Vector2 target = Camera.main.ViewportToWorldPoint(new Vector3(1, 1));
        GameObject monsterFly = (GameObject)Instantiate(Resources.Load("MonsterPlanet/MonsterFly"));
        monsterFly.transform.localPosition = new Vector3(target.x,0, 0);
        // Both power-up spawners push the next allowed time 90 to 239 timestamp units ahead.
        ObscuredPrefs.SetDecimal("SpawnPowerUpInTime", TimeManager.Instance.GetTimestamp() + Random.Range(90,240));
    }

    private void InstantiateParachute(){
        Vector2 target = Camera.main.ViewportToWorldPoint(new Vector3(1, 1));
        GameObject parachute = (GameObject)Instantiate(Resources.Load("Parachute"));
        parachute.transform.localPosition = new Vector3(target.x + 1, 0, 0);
        ObscuredPrefs.SetDecimal("SpawnPowerUpInTime", TimeManager.Instance.GetTimestamp() + Random.Range(90,240));

    }

    private void DecreaseTimeSpawn()
    {
        PlayerPrefs.SetInt("NextSpawnEnemyInTime", PlayerPrefs.GetInt("NextSpawnEnemyInTime") - 1);
    }

    //Spawn Enemy Immediately
    public void SpawnEnemeyImmediately(string monsterName)
    {
        this.nextEnemyToSPawn = (GameObject)Resources.Load("MonsterPlanet/" + monsterName);
        GameObject monster = this.SpawnEnemy();
        monster.transform.localPosition = new Vector3(PlayerPrefs.GetFloat("CurrentMonsterPosition"), monster.transform.position.y, monster.transform.position.z);
        monster.GetComponent<MonsterManager>().isAlive();
    }

    /// <summary>
    /// Picks a random enemy and a random delay. The CthulhuSpawn counter rises by one each call;
    /// when it has reached 16, the special spawn is used and the counter restarts at 1 to 6. That
    /// forces it every 11th to 16th scheduling.
    /// </summary>
    public void ScheduleNextEnemySpawn(float minSpawnRateInSeconds, float maxSpawnRateInSeconds)
    {
        //time to spawn
        float spawnInSeconds = Random.Range(minSpawnRateInSeconds, maxSpawnRateInSeconds);
        //create a monster
        int random = Random.Range(0, this.enemiesToSpawn.Length);
        this.nextEnemyToSPawn = this.enemiesToSpawn[random];
        if (PlayerPrefs.GetInt("CthulhuSpawn") >= 16)
        {
            this.nextEnemyToSPawn = cthulhuSpawn;
            PlayerPrefs.SetInt("CthulhuSpawn", Random.Range(1, 7));
        }
        else
        {
            print(PlayerPrefs.GetInt("CthulhuSpawn"));
            PlayerPrefs.SetInt("CthulhuSpawn", PlayerPrefs.GetInt("CthulhuSpawn") + 1);
        }


        // A positive saved countdown wins over the new random delay, so a pending spawn keeps its
        // remaining time.
        if (PlayerPrefs.GetInt("NextSpawnEnemyInTime") <= 0)
        {
            PlayerPrefs.SetInt("NextSpawnEnemyInTime", (int)spawnInSeconds);
        }
        else
            spawnInSeconds = PlayerPrefs.GetInt("NextSpawnEnemyInTime");

        Invoke("SpawnEnemy", spawnInSeconds);
    }


    /// <summary>
    /// Stops character animations, then places the new enemy at a random x that stays at least one
    /// enemy width inside the camera edges.
    /// </summary>
    private GameObject SpawnEnemy()
    {
        this.StopAnimationCharacters();

        Vector2 min = Camera.main.ViewportToWorldPoint(new Vector3(0, 0));
        Vector2 max = Camera.main.ViewportToWorldPoint(new Vector3(1, 1));


        GameObject anEnemy = (GameObject)Instantiate(nextEnemyToSPawn); //spawn the monster
        float enemy_width = anEnemy.GetComponent<SpriteRenderer>().sprite.bounds.extents.x * 2; //get the monster width
        anEnemy.transform.localPosition = new Vector2(Random.Range(min.x + enemy_width, max.x - enemy_width), anEnemy.transform.localPosition.y);

        PlayerPrefs.SetInt("CurrentMonsterID", anEnemy.GetComponent<MonsterManager>().GetID()); //get the id of the monster

        // The deadline and position are written only when unset. A monster restored from
        // PlayerPrefs therefore keeps its original death time.
        if (PlayerPrefs.GetInt("SpawnTimeStamp") == 0) //if doesnt has a timestamp to die, set a timestamp
        {
            PlayerPrefs.SetInt("SpawnTimeStamp", (GameObject.Find("GameData").GetComponent<GameData>().getTimeStamp() + (int)lifeEnemyTime));
        }
        if (PlayerPrefs.GetFloat("CurrentMonsterPosition") == 0) //if the local position of the monster is zero set the position
        {
            PlayerPrefs.SetFloat("CurrentMonsterPosition", anEnemy.transform.localPosition.x);
        }

        this.EscapeUfoIfPresent();

        return anEnemy;

    }


    private void StopAnimationCharacters(){
        foreach (Transform item in GameObject.Find("CharacterCollector").transform)
        {
            if (item.gameObject.activeSelf && item.GetComponent<AnimationObjectManager>())
                item.GetComponent<AnimationObjectManager>().StopAnimation();
        }
    }

    //the sceneManager dont call the Start function, so i put it on update, I think its better than Multcanvas because every scene now needs to have it because it calls DontDestroyOnLoad

    void Update()
    {
        // canSpawnMonster makes this block run once per instance. The block waits for RPS above
        // zero, because GameData may not be ready in Start.
        if (gd.directGetCurrentRPS() > 0 && this.canSpawnMonster)
        {
            if (PlayerPrefs.GetInt("CurrentMonsterID") > 0)
            {
                // A saved monster whose deadline has passed is cleared instead of shown, and a new
                // spawn is scheduled.
                if (GameObject.Find("GameData").GetComponent<GameData>().getTimeStamp() > PlayerPrefs.GetInt("SpawnTimeStamp"))
                {
                    PlayerPrefs.SetInt("CurrentMonsterID", 0);
                    PlayerPrefs.SetInt("SpawnTimeStamp", 0);
                    PlayerPrefs.SetInt("CurrentMonsterPosition", 0);
                    this.ScheduleNextEnemySpawn(this.minSpawnRateInSeconds, this.maxSpawnRateInSeconds);
                }
                else
                {
                    // The saved ID is turned into a prefab name, so a live monster reappears at
                    // its saved position.
                    this.SpawnEnemeyImmediately((string)hMonsters[PlayerPrefs.GetInt("CurrentMonsterID")]);
                }
            }
            else
            {
                // A player who has not finished the monster tutorial gets the first monster after
                // 30 to 50 seconds instead of the normal 120 to 180.
                if (PlayerPrefs.GetInt("TutorialMonster") == 0)//enter in tutorial monster in 30 to 50 seconds, only if it totally new player, remmeber the case of all character in other planets
                {
                    this.ScheduleNextEnemySpawn(30, 50);
                }
                else
                    this.ScheduleNextEnemySpawn(this.minSpawnRateInSeconds, this.maxSpawnRateInSeconds);//normal spawn
            }

            this.canSpawnMonster = false;
        }
    }

    private void EscapeUfoIfPresent()
    {
        if (GameObject.FindGameObjectWithTag("Ufo"))
            GameObject.FindGameObjectWithTag("Ufo").GetComponent<UfoMovement>().Escape();
    }

    private bool ExistUfo(){
        if (GameObject.FindGameObjectWithTag("Ufo"))
            return true;
        return false;
    }
    private bool ExistPowerUp(){
        if (GameObject.FindGameObjectWithTag("PowerUpWin"))
            return true;
        return false;
    }
}
