/*
 * Configures the worm monster on top of MonsterManager: Awake removes it at once while the
 * obscured boost flag is 1, otherwise fills its stats, battle-view settings and clips. Start sets
 * up audio with a repeating idle sound, scales and lifts it by reset count, then runs the shared
 * Init and swaps in the controller for the current planet.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class WormManager : MonsterManager
{
    public AudioClip spawnSound;

    /// <summary>
    /// This Awake and Start replace the base ones, so CheckTutorial and Init are called here
    /// explicitly.
    /// </summary>
    private void Awake()
    {
        if (ObscuredPrefs.GetInt("Active_Boost_boostClickTimePer4") == 1)
        {
            MonsterCancel();
            return;
        }

        CheckTutorial();

        wormAnimator = gameObject.GetComponent<Animator>();
        resourcesWin = 1000;
        id = 1;
        
        name = "Exom";
        health = 75;
        currentHealth = health;
        monsterBattleName = "WormBattle";
        monsterBattleScreenScale = 1.4f;
        monsterBattlePosition = new Vector3(9f, 24.0f, 0f);
        resourceMultiplier = 440; 

        damageSound = Resources.Load("MonsterAudio/fx_worm_hit_01") as AudioClip;
        idleSound1 = Resources.Load("MonsterAudio/fx_worm_idle_01") as AudioClip;
        idleSound2 = Resources.Load("MonsterAudio/fx_worm_idle_02") as AudioClip;
        spawnSound = Resources.Load("MonsterAudio/fx_worm_spawn_01") as AudioClip;

        monsterExplosionBattleScale = 2f;
    }

    private void Start()
    {
        audiosource = gameObject.GetComponent<AudioSource>();
        audiosource.volume = 0.25f;
        // PlaySoundIdle first runs after 1 second and then every 4; its own guards skip it during
        // battle or while audio plays.
        InvokeRepeating("PlaySoundIdle", 1f, 4f);

        transform.localScale = new Vector3(4f, 4f, 4f);
        transform.localPosition = new Vector3(transform.localPosition.x, CalculatePositionMonsterLevelHeight(), transform.localPosition.z);

        Init();

        ChangeWormAspectForPlanet(Mathf.Clamp((PlayerPrefs.GetInt("ResetNumbers") / 2) + 1, 1, 4));
    }

    private void ChangeWormAspectForPlanet(int resetNumber)
    {
        this.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animations/Worms/Worm_" + resetNumber + "/Worm_" + resetNumber + "_Controller");
    }

    /// <summary>
    /// Only reset counts 0, 2, 4 and 6 have their own offsets; any other count leaves y at 0.
    /// </summary>
    public float CalculatePositionMonsterLevelHeight()
    {
        float yPositionResult = 0.0f;

        if (PlayerPrefs.GetInt("ResetNumbers") == 0)
        {
            yPositionResult = -0.08f;
        }

        if (PlayerPrefs.GetInt("ResetNumbers") == 2)
        {
            yPositionResult = -0.17f;
        }

        if (PlayerPrefs.GetInt("ResetNumbers") == 4)
        {
            yPositionResult = -0.063f;
        }

        if (PlayerPrefs.GetInt("ResetNumbers") == 6)
        {
            yPositionResult = -0.04f;
        }

        return yPositionResult;
    }

    public void PlayWormSoundSpawn()
    {
        if (audiosource.isPlaying || battleStarted)
        {
            return;
        }
        else
        {
            audiosource.PlayOneShot(spawnSound);
        }
    }

    private void PlaySoundWormIdle()
    {
        if (audiosource.isPlaying || battleStarted)
        {
            return;
        }
        else
        {
            // Half of the eligible calls go on to PlaySoundIdle, which applies its own guards
            // again.
            if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f)
            {
                PlaySoundIdle();
            }
        }
    }
}
