/*
 * Sets up the Cthulhu monster and crossfades its music against the planet theme. Awake does one of
 * two things. If the ObscuredPrefs flag equals 1, it cancels the monster. Otherwise it fills in
 * the inherited battle stats and loads the clips. Start plays the loop and fades it in, unless
 * isAlive has already set exist. FadeIn and FadeOut run as repeating invokes that cancel each
 * other. IsKilled, IsEscaped and isAlive either set volumes directly or start FadeOut, then hand
 * off to MovingCthulhu or the base class.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CthulhuManager : MonsterManager
{

    public AudioClip idleSound;

    /// <summary>
    /// Set by isAlive; if it is already true when Start runs, the fade-in is skipped.
    /// </summary>
    public bool exist;

    /// <summary>
    /// Target volume for FadeIn, read in Awake from SoundManager's giant monster alarm volume.
    /// </summary>
    float cthulhuMusicVolume;
    /// <summary>
    /// Planet theme volume captured in Awake; FadeOut and IsKilled bring the AudioSourceMainPlanet
    /// source back to it.
    /// </summary>
    float mainThemeVolume;

    AudioSource audioSourceMainTheme;

    // Use this for initialization
    void Awake()
    {

        // A value of 1 under this key cancels the monster, and none of the setup below runs.
        if (ObscuredPrefs.GetInt("Active_Boost_boostClickTimePer4") == 1)
        {
            MonsterCancel();
        }
        else
        {
            CheckTutorial();

            wormAnimator = gameObject.GetComponent<Animator>();
            monsterBattleScreenScale = 4f;
            monsterBattlePosition = new Vector3(-19, 40, 0);
            resourcesWin = 3000;

            id = 4;
            name = "Cthulhu";
            monsterBattleName = "CthulhuBattle";
            health = 400;
            currentHealth = health;
            resourceMultiplier = 900;
            damageSound = (AudioClip)Resources.Load("MonsterAudio/Cthulhu/fx_cthulhu_hit");
            idleSound = (AudioClip)Resources.Load("MonsterAudio/Cthulhu/fx_cthulhu_loop");
            idleSound1 = (AudioClip)Resources.Load("MonsterAudio/Cthulhu/fx_cthulhu_idle_1");
            idleSound2 = (AudioClip)Resources.Load("MonsterAudio/Cthulhu/fx_cthulhu_idle_2");
            monsterExplosionBattleScale = 5;

            audioSourceMainTheme = Camera.main.GetComponent<AudioSource>();
            mainThemeVolume = SoundManager.sm.mainThemeVolume;
            canPlayBattleMusic = false;

            // The loop starts silent so that FadeIn can raise it from 0 toward cthulhuMusicVolume.
            audiosource = GetComponent<AudioSource>();
            audiosource.clip = idleSound;
            audiosource.volume = 0;
            cthulhuMusicVolume = SoundManager.sm.allarmGiantMonsterVolume;

        }
    }

    // Use this for initialization
    void Start()
    {
        audiosource.Play();
        if (!exist)
        {
            // FadeIn steps both sources every 0.1 s. With a target of 0.5, the loop gets there
            // after 50 ticks (about 5 s), and the planet source drops by 0.25 over that time.
            InvokeRepeating("FadeIn", 0, 0.1f);
        }
        // Scale and x are fixed here; MovingCthulhu sets y when it positions the body.
        transform.localScale = new Vector3(4.5f, 4.5f, 4.5f);
        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
        
        // The repeat interval is drawn once here, between 3 and 4 s, and every later call uses it.
        InvokeRepeating("PlaySoundCthulhuIdle", 2, Random.Range(3f, 4f));
        Init();

    }
    /// <summary>
    /// Always returns 0.
    /// </summary>
    public float CalculatePositionMonsterLevelHeight()
    {
        return 0;
    }

    /// <summary>
    /// Each tick lowers the planet source by 0.005 and raises the Cthulhu loop by 0.01. It stops
    /// only when the planet source is at or below 0 and the loop has reached cthulhuMusicVolume;
    /// until both are true, both keep changing.
    /// </summary>
    void FadeIn()
    {
        // Cancelling FadeOut keeps the two fades from running at the same time.
        CancelInvoke("FadeOut");
        if(GameObject.Find("AudioSourceMainPlanet").GetComponent<AudioSource>().volume <= 0 && audiosource.volume >= cthulhuMusicVolume)
        {
            CancelInvoke("FadeIn");
        } else
        {
            GameObject.Find("AudioSourceMainPlanet").GetComponent<AudioSource>().volume -= 0.005f;
            audiosource.volume += 0.01f;
        }
        
    }

    /// <summary>
    /// Works like FadeIn in reverse, with larger steps. The planet source rises by 0.05 until it
    /// reaches mainThemeVolume, and the loop falls by 0.02 until it reaches 0. Once both hold, the
    /// repeat ends and the loop stops; from 0.4 this takes 20 ticks, about 2 s.
    /// </summary>
    void FadeOut()
    {
        CancelInvoke("FadeIn");
        if (audiosource.volume <= 0 && GameObject.Find("AudioSourceMainPlanet").GetComponent<AudioSource>().volume >= mainThemeVolume)
        {
            CancelInvoke("FadeOut");
            audiosource.Stop();
        }
        else
        {
            if(GameObject.Find("AudioSourceMainPlanet").GetComponent<AudioSource>().volume < mainThemeVolume)
            {
                GameObject.Find("AudioSourceMainPlanet").GetComponent<AudioSource>().volume += 0.05f;
            }

            if(audiosource.volume > 0)
            {
                audiosource.volume -= 0.02f;
            }
        }
    }

    /// <summary>
    /// Restores both volumes immediately instead of fading them, fades in the redBackground sprite
    /// through GameData, then runs the shared kill handling.
    /// </summary>
    public override void IsKilled()
    {
        audiosource.volume = 0;
        GameObject.Find("AudioSourceMainPlanet").GetComponent<AudioSource>().volume = mainThemeVolume;
        print("isKilleeeeeeeeeed");
        SpriteRenderer redBackground = GameObject.Find("redBackground").GetComponent<SpriteRenderer>();
        GameObject.Find("GameData").GetComponent<GameData>().StartCoroutineFadeIn(redBackground, 0.05f, 0.01f);
        IsKilledManager();
    }

    public override void IsEscaped()
    {
        // Resets the loop to the alarm volume so FadeOut always starts from the same level, and
        // cancels the pending SoundManager fade-in invokes before FadeOut begins.
        CancelInvoke("FadeIn");
        audiosource.volume = SoundManager.sm.allarmGiantMonsterVolume;
        SoundManager.sm.CancelInvoke("CallFadeInPlanet");
        SoundManager.sm.CancelInvoke("CallFadeInMap");
        SoundManager.sm.CancelInvoke("CallFadeInCometSwarn");
        SoundManager.sm.CancelInvoke("CallFadeInAsteroid");
        InvokeRepeating("FadeOut", 0, 0.1f);
        ManageEscape();
        gameObject.GetComponent<MovingCthulhu>().ExitMonster();
    }

    /// <summary>
    /// Goes straight to the battle state with no fading: the loop is at alarm volume, the planet
    /// and map sources are muted, exist is set, and SpawnPosition places the body in its raised
    /// position.
    /// </summary>
    public override void isAlive()
    {
        audiosource.volume = SoundManager.sm.allarmGiantMonsterVolume;
        SoundManager.sm.CancelInvoke("CallFadeInPlanet");
        GameObject.Find("AudioSourceMainPlanet").GetComponent<AudioSource>().volume = 0;
        GameObject.Find("AudioSourceMainMap").GetComponent<AudioSource>().volume = 0;
        CancelInvoke("FadeIn");
        exist = true;
        gameObject.GetComponent<MovingCthulhu>().SpawnPosition();
    }

    void PlaySoundCthulhuIdle()
    {
        // Does nothing during battle and on 30% of other calls. The remaining calls split evenly,
        // so each idle clip plays on about 35% of calls outside battle.
        if (battleStarted || Random.Range(0f, 1f) < 0.3f)
        {
            return;
        }
        if (Random.Range(0f, 1f) < 0.5f)
        {
            audiosource.PlayOneShot(idleSound1);
        }
        else
        {
            audiosource.PlayOneShot(idleSound2);
        }

    }

}
