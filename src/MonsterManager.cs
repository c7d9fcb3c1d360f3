/*
 * Drives a clickable monster in the main scene that waits to be tapped, then fights, dies or
 * escapes once its stored spawn time has passed. Init starts a half-second blink of the
 * resources-per-second text, a one-second CheckTime poll and a two-second delay before taps count.
 * OnMouseDown stops the poll and builds the battle view that Damage and the colour and hit-reset
 * methods work on. The kill, escape and cancel paths each restart the background character
 * animations, ask EnemySpawner for the next spawn and destroy the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

abstract public class MonsterManager : MonoBehaviour
{
    // dos sonidos i info
    public AudioClip idleSound1;
    public AudioClip idleSound2;

    /// <summary>
    /// These stay unset here; a subclass has to assign damageSound, audiosource and wormAnimator
    /// before Damage, PlaySoundIdle or ManageEscape run.
    /// </summary>
    protected AudioClip damageSound;
    protected AudioSource audiosource;

    protected Animator wormAnimator;

    protected GameObject battleScreen;
    /// <summary>
    /// Created only in OnMouseDown, so it is null until a battle starts; Damage, the colour methods
    /// and IsKilledManager depend on it.
    /// </summary>
    protected GameObject monsterBattleScreen;
    public string name;
    protected int health;
    protected int currentHealth;
    protected int id;
    protected int resourcesWin;
    public int battleDuration;

    protected RectTransform resourcesPerSecond;
    public string monsterBattleName;
    public float monsterBattleScreenScale;
    public float monsterExplosionBattleScale;
    public Vector3 monsterBattlePosition;
    public int resourceMultiplier;
    public bool battleStarted;
    public bool playAudioIdle;
    public bool canClick;
    public Color32 sumColor;
    public bool canPlayBattleMusic = true;

    private void Awake()
    {
        CheckTutorial();
    }

    void Start ()
    {
        Init();
    }

    public void Init()
    {
        battleDuration = 120;
        resourcesPerSecond = GameObject.Find("ResourcePerSecond").transform.GetComponent<RectTransform>();

        // A monster placed right of centre is mirrored by negating its x scale, e.g. scale (4,4,4)
        // at x 0.3 becomes (-4,4,4).
        if (this.transform.localPosition.x > 0.0f)
        {
            this.transform.localScale = new Vector3(-1.0f * this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
        }

        // The colour blink and the escape poll start at once; SetCanClick runs only after 2
        // seconds, so taps in that window are ignored by OnMouseDown.
        InvokeRepeating("ChangeColorRPS", 0.0f, 0.5f);
        InvokeRepeating("CheckTime", 0.0f, 1.0f);
        Invoke("SetCanClick", 2.0f);
    }

    public void SetCanClick()
    {
        canClick = true;
    }

    public void CheckTutorial()
    {
        if (PlayerPrefs.GetInt("TutorialMonster") == 0)
        {
                GameObject tutorial_obj = (GameObject)Resources.Load("NotificationMonster" + "/" + "TutorialMonster");
                GameObject instantiated_tutorial = Instantiate(tutorial_obj) as GameObject;
                instantiated_tutorial.transform.SetParent(GameObject.Find("ResourcesCanvas").transform);
                instantiated_tutorial.transform.localPosition = new Vector3(0.0f, 58.3f, 0.0f);
                instantiated_tutorial.transform.localScale = new Vector3(1.07f, 1.07f, 1.07f);

                SoundManager.sm.PlaySonarSound();

                PlayerPrefs.SetInt("TutorialMonster", 1);
        }
    }

    private void CheckTime()
    {
        // The monster escapes once the GameData timestamp passes the stored SpawnTimeStamp, or at
        // once while the obscured boost flag equals 1; the poll cancels itself first so this poll
        // triggers IsEscaped once.
        if (GameObject.Find("GameData").GetComponent<GameData>().getTimeStamp() > PlayerPrefs.GetInt("SpawnTimeStamp") 
			|| CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Active_Boost_boostClickTimePer4") == 1)
        {
            CancelInvoke("CheckTime");

            IsEscaped();
        }
    }

    void ChangeColorRPS()
    {
        // With an active boost (boostRps above 1) the text stays green; otherwise each half-second
        // call turns white into red and anything else into white, so a leftover green turns white
        // first and then blinks.
        if (GameObject.Find("GameData").GetComponent<GameData>().boostRps > 1)
        {
            resourcesPerSecond.GetComponent<Text>().color = new Color(68 / 255.0f, 221 / 255.0f, 102 / 255.0f, 1.0f);
        }
        else
        {
            if (resourcesPerSecond.GetComponent<Text>().color == Color.white)
            {
                resourcesPerSecond.GetComponent<Text>().color = Color.red;
            }
            else
            {
                resourcesPerSecond.GetComponent<Text>().color = Color.white;
            }
        }
    }

    public void Damage(int damaging)
    {
        // Needs a battle view from OnMouseDown. Health is clamped into 0..health: with health 75
        // and currentHealth 10, a hit of 25 leaves 0, not -15.
        if (health > 0)
        {
            PlayAudioDamage();

            currentHealth = Mathf.Clamp(currentHealth - damaging, 0, health);

            monsterBattleScreen.transform.GetComponent<Animator>().SetBool("hit", true);

            // Cancelling the pending reset restarts the 0.2 second window, so rapid hits keep the
            // hit flag on until 0.2 seconds after the last one.
            CancelInvoke("SetAnimationFalse");
            Invoke("SetAnimationFalse", 0.2f);
        }
    }

    public virtual void IsKilled()
    {
        IsKilledManager();
    }

    public void IsKilledManager()
    {
        this.monsterBattleScreen.transform.GetComponent<Animator>().speed = 0;
        this.battleStarted = false;

        InitAnimationCharacters();

        CancelInvoke("ChangeColorRPS");
        resourcesPerSecond.GetComponent<Text>().color = Color.white;
        // Kill, escape and cancel each reschedule the next spawn with the spawner's own minimum
        // and maximum rates.
        EnemySpawnerScript enemySpawner = GameObject.Find("EnemySpawner").GetComponent<EnemySpawnerScript>();
        enemySpawner.ScheduleNextEnemySpawn(enemySpawner.minSpawnRateInSeconds, enemySpawner.maxSpawnRateInSeconds);

        Destroy(gameObject);
    }

    public virtual void IsEscaped()
    {
        ManageEscape();

        Destroy(gameObject, 3.0f);
    }

    public void ManageEscape()
    {
        CancelInvoke("ChangeColorRPS"); // Cancelar Refresco color del RPS
        InitAnimationCharacters();      // Reset animaciones fondo juego
        resourcesPerSecond.GetComponent<Text>().color = Color.white; // Color RPS
        PlayerPrefs.SetInt("CurrentMonsterID", 0);
        PlayerPrefs.SetInt("SpawnTimeStamp", 0);
        PlayerPrefs.SetFloat("CurrentMonsterPosition", 0.0f);
        wormAnimator.SetBool("Dead", true);
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        EnemySpawnerScript enemySpawner = GameObject.Find("EnemySpawner").GetComponent<EnemySpawnerScript>();
        enemySpawner.ScheduleNextEnemySpawn(enemySpawner.minSpawnRateInSeconds, enemySpawner.maxSpawnRateInSeconds);
    }

    public void MonsterCancel()
    {
        print("non spawnnnnn");
        PlayerPrefs.SetInt("CurrentMonsterID", 0);
        PlayerPrefs.SetInt("SpawnTimeStamp", 0);
        PlayerPrefs.SetFloat("CurrentMonsterPosition", 0.0f);
        InitAnimationCharacters();      // Reset animaciones fondo juego
        EnemySpawnerScript enemySpawner = GameObject.Find("EnemySpawner").GetComponent<EnemySpawnerScript>();
        enemySpawner.ScheduleNextEnemySpawn(enemySpawner.minSpawnRateInSeconds, enemySpawner.maxSpawnRateInSeconds);
        Destroy(gameObject);
    }

    public virtual void isAlive()
    {
        this.wormAnimator.GetComponent<Animator>().SetBool("isAlive", true);
    }

    public void InitAnimationCharacters()
    {
        foreach (Transform child in GameObject.Find("CharacterCollector").transform)
        {
            if (child.gameObject.activeSelf && child.GetComponent<AnimationObjectManager>() != null)
            {
                // Each active character with an AnimationObjectManager restarts after its own
                // random delay of 0 to 1.5 seconds, so they fall out of step.
                child.GetComponent<AnimationObjectManager>().Invoke("RestartAnimation", UnityEngine.Random.Range(0.0f, 1.5f));
            }
        }
    }

    void OnMouseDown()
    {
        if (this.canClick)
        {
            // battleStarted also silences PlaySoundIdle and PlayWormSoundSpawn; disabling the
            // collider blocks a second tap, and cancelling CheckTime keeps the monster from
            // escaping mid-battle.
            battleStarted = true;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            GameObject.Find("BattleScene").GetComponent<BattleManager>().InitBattle();

            CancelInvoke("CheckTime");

            // Any previous battle view under MonsterBattle is destroyed first, so only this
            // monster's prefab, loaded from Resources/MonsterBattle/<monsterBattleName>, remains.
            foreach (Transform child in GameObject.Find("MonsterBattle").transform)
            {
                Destroy(child.gameObject);
            }

            monsterBattleScreen = Instantiate(Resources.Load("MonsterBattle" + "/" +  this.monsterBattleName)) as GameObject;
            monsterBattleScreen.transform.SetParent(GameObject.Find("MonsterBattle").transform);
            monsterBattleScreen.transform.localPosition = this.monsterBattlePosition;
            monsterBattleScreen.transform.localScale = new Vector3(this.monsterBattleScreenScale, monsterBattleScreenScale, monsterBattleScreenScale);
        }
    }

    public int GetHealth() { return health; }
    public void setHealth(int health) { this.health = health; }
    public int GetCurrentHealth() { return currentHealth; }
    public void SetCurrentHealth(int currentHealth) { this.currentHealth = currentHealth; }
    public float GetPercentageHealth() { return (float)currentHealth / (float)health; }
    public string GetName () { return name;  }
    public int GetID () { return id;  }
    /// <summary>
    /// Uses integer division twice: with resourcesWin 1000, resourceMultiplier 440 and RPS 10 the
    /// base is 1000 + 440*5 = 3200; ResetNumbers 4 then adds 3200*2 for 9600, while ResetNumbers 1
    /// adds nothing.
    /// </summary>
    public int GetResourcesWin () {  int RPS = (int)GameObject.Find("GameData").GetComponent<GameData>().directGetCurrentRPSWithoutBoost();
                                int resourdesWinCount = resourcesWin + resourceMultiplier * (RPS / 2);
                                resourdesWinCount += (resourdesWinCount * (PlayerPrefs.GetInt("ResetNumbers") / 2));
                                return resourdesWinCount; }


    public virtual void PlayAudioDamage()
    {
        // Each hit has a 15% chance of the damage clip, with pitch randomised between 0.9 and 1.1
        // while canPlayBattleMusic is true.
        if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.15f)
        {
            audiosource.PlayOneShot(damageSound);
            if (canPlayBattleMusic)
            {
                audiosource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
            }
        }

        if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.15f)
        {
            // An independent 15% chance plays an idle sound; raising playAudioIdle around the call
            // lets it pass PlaySoundIdle's isPlaying and battleStarted guards.
            playAudioIdle = true;
            PlaySoundIdle();
            playAudioIdle = false;
        }
    }

    public void PlaySoundIdle()
    {
        // Returns when another clip is playing or a battle has started (unless forced by
        // playAudioIdle), and whenever idleSound1 is null, even if idleSound2 is set.
        if ((audiosource.isPlaying && !playAudioIdle) || (battleStarted && !playAudioIdle) || (idleSound1 == null && idleSound2 == null) || idleSound1 == null)
        {
            return;
        }
        else
        {
            if (idleSound2 == null)
            {
                audiosource.PlayOneShot(idleSound1);
            }
            else if(UnityEngine.Random.Range(0.0f, 1.0f) >= 0.5f)
            {
                audiosource.PlayOneShot(idleSound1);
            }
            else
            {
                audiosource.PlayOneShot(idleSound2);
            }
        }
    }

    IEnumerator SetAnimationFalseEnumerator()
    {
        yield return new WaitForEndOfFrame();

        this.monsterBattleScreen.transform.GetComponent<Animator>().SetBool("hit", false);
    }

    void SetAnimationFalse()
    {
        // The battle view may already be destroyed by DestroyMonsterBattleScreen before the 0.2
        // second reset fires, hence the existence check.
        if (this.monsterBattleScreen)
        {
            this.monsterBattleScreen.transform.GetComponent<Animator>().SetBool("hit", false);
        }
    }

    public void DestroyMonsterBattleScreen()
    {
        Destroy(monsterBattleScreen);
    }

    public void checkDeathTime() {

        this.CancelInvoke("CheckTime");
        this.InvokeRepeating("CheckTime", 0.0f, 1.0f);
    }

    public void SetLaserColorMonsterBattle(Color32 colorToSum) {
            
        this.sumColor = colorToSum;
    }

    public void SetRealColorMonsterBattle() {

        this.monsterBattleScreen.GetComponent<UnityEngine.UI.Image>().color = Color.white;
    }

    public void LerpColorLaser() {

        // PingPong(Time.time*4, 0.6) swings t between 0 and 0.6, so the image moves at most 60% of
        // the way from white to sumColor and back.
        this.monsterBattleScreen.GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(Color.white, sumColor, Mathf.PingPong(Time.time * 4, 0.6f) );
    }
}
