/*
 * Sets up the Tridley dragon monster and its sounds. Awake cancels the monster when the
 * ObscuredPrefs flag equals 1; otherwise it fills in the inherited battle stats and loads the hit,
 * idle and three wing clips. Start schedules the idle sound, fades the source in from 0 unless
 * isAlive has already set exist, and sets the body's scale and height. IsEscaped fades the sound
 * out and tells MovingDragon to exit.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class DragonManager : MonsterManager
{

    public AudioClip wingSound1;
    public AudioClip wingSound2;
    public AudioClip wingSound3;

    public bool exist;

    // Use this for initialization
    void Awake()
    {

        // A value of 1 here skips all of the setup below and cancels the monster.
        if (ObscuredPrefs.GetInt("Active_Boost_boostClickTimePer4") == 1)
        {
            MonsterCancel();
        }
        else
        {
            CheckTutorial();

            wormAnimator = gameObject.GetComponent<Animator>();
            monsterBattleScreenScale = 1.7f;
            monsterBattlePosition = new Vector3(0, 26, 0);
            resourcesWin = 1700;
            id = 6;
            name = "Tridley";
            monsterBattleName = "DragonBattle";
            health = 170;
            currentHealth = health;
            resourceMultiplier = 520;
            damageSound = (AudioClip)Resources.Load("MonsterAudio/Tridley/fx_tridley_hit");
            idleSound1 = (AudioClip)Resources.Load("MonsterAudio/Tridley/fx_tridley_noise");
            wingSound1 = (AudioClip)Resources.Load("MonsterAudio/Tridley/fx_tridley_flap1");
            wingSound2 = (AudioClip)Resources.Load("MonsterAudio/Tridley/fx_tridley_flap2");
            wingSound3 = (AudioClip)Resources.Load("MonsterAudio/Tridley/fx_tridley_flap3");
            monsterExplosionBattleScale = 2;
        }
    }

    // Use this for initialization
    void Start()
    {

        // Plays the idle noise every 4 s after a 1 s delay; PlayDragonSoundIdle skips it during
        // battle.
        InvokeRepeating("PlayDragonSoundIdle", 1, 4);

        audiosource = GetComponent<AudioSource>();
        audiosource.volume = 0.15f;
        // exist is set by isAlive, so only a fresh entry fades in.
        if (!exist)
        {
            audiosource.volume = 0;
            // Each tick adds 0.01 and the test is <= 0.15, so starting from 0 it takes 16 ticks
            // and stops near 0.16.
            InvokeRepeating("FadeIn", 0, 0.01f);
        }
       
        transform.localScale = new Vector3(3, 3, 3);
        transform.localPosition = new Vector3(transform.localPosition.x, CalculatePositionMonsterLevelHeight(), transform.localPosition.z);
        Init();

    }
    /// <summary>
    /// Returns 1 when the saved ResetNumbers value is 0, 2, 4 or 6, and 0 for any other value. A
    /// missing key reads as 0, so it also gives 1.
    /// </summary>
    public float CalculatePositionMonsterLevelHeight()
    {
        float y = 0;

        if (PlayerPrefs.GetInt("ResetNumbers") == 0)
        {
            y = 1f;
        }
        if (PlayerPrefs.GetInt("ResetNumbers") == 2)
        {
            y = 1f;
        }
        if (PlayerPrefs.GetInt("ResetNumbers") == 4)
        {
            y = 1f;
        }
        if (PlayerPrefs.GetInt("ResetNumbers") == 6)
        {
            y = 1f;
        }
        return y;
    }

    void FadeIn()
    {
        if (audiosource.volume <= 0.15f)
        {
            audiosource.volume += 0.01f;
        }
        else
        {
            CancelInvoke("FadeIn");
        }
    }

    /// <summary>
    /// Lowers the volume by 0.01 per tick until it is at or below 0, then stops the source and its
    /// own repeat. From the 0.15 set in IsEscaped, this takes about 15 ticks.
    /// </summary>
    void FadeOut()
    {
        if (audiosource.volume > 0)
        {
            audiosource.volume -= 0.01f;
        }
        else
        {
            audiosource.Stop();
            CancelInvoke("FadeOut");
        }
    }

    public override void IsEscaped()
    {
        audiosource.volume = 0.15f;
        CancelInvoke("FadeIn");
        InvokeRepeating("FadeOut", 0, 0.01f);
        ManageEscape();
        gameObject.GetComponent<MovingDragon>().ExitMonster();
    }

    public override void isAlive()
    {
        // Cancelling FadeIn leaves the volume where it is; because exist is now true, a later
        // Start keeps the full 0.15 volume.
        CancelInvoke("FadeIn");
        exist = true;
        gameObject.GetComponent<MovingDragon>().RandomSpawn();
    }

    /// <summary>
    /// Resets the scale to 3 after Update and animation on every frame, overriding any other scale
    /// change made in that frame.
    /// </summary>
    private void LateUpdate()
    {
        transform.localScale = new Vector3(3, 3, 3);
    }

    public void PlayDragonSoundWing()
    {
        if (battleStarted)
        {
            return;
        }
        // The three ranges cover 0 to 1 with no overlap, so exactly one flap clip plays, each
        // about a third of the time.
        float randomValue = Random.Range(0f, 1f);
        if (randomValue < 0.33f)
        {
            audiosource.PlayOneShot(wingSound1);
        }
        if (randomValue >= 0.33f && randomValue <= 0.66f)
        {
            audiosource.PlayOneShot(wingSound2);
        }
        if (randomValue > 0.66f)
        {
            audiosource.PlayOneShot(wingSound3);
        }

    }

    public void PlayDragonSoundIdle()
    {
        if (battleStarted)
        {
            return;
        }
        audiosource.PlayOneShot(idleSound1);
    }

    /// <summary>
    /// Makes two independent 15% rolls. One plays the hit clip at a 0.6 volume scale; the other
    /// plays the base idle sound, with playAudioIdle raised only for that call. Both fire on about
    /// 2.25% of hits.
    /// </summary>
    public override void PlayAudioDamage()
    {

        if (Random.Range(0f, 1f) < 0.15f)
        {
            audiosource.PlayOneShot(damageSound, 0.6f);
        }

        if (Random.Range(0f, 1f) < 0.15f)
        {
            playAudioIdle = true;
            PlaySoundIdle();
            playAudioIdle = false;
        }
    }
}
