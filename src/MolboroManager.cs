/*
 * Sets up the Molbi monster with a looping tentacle sound at volume 0.5. Unlike the dragon, its
 * Awake also fixes the scale and the level-dependent height, and only when the ObscuredPrefs flag
 * is not 1. Start plays the loop and fades it in from 0 unless isAlive has already set exist.
 * IsEscaped restarts the volume at 0.5 and fades it out, then tells MovingMolboro to exit.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class MolboroManager : MonsterManager
{

    public AudioClip idleSound;

    public bool exist;

    // Use this for initialization
    void Awake()
    {

        if (ObscuredPrefs.GetInt("Active_Boost_boostClickTimePer4") == 1)
        {
            MonsterCancel();
        }
        else
        {
            CheckTutorial();

            wormAnimator = gameObject.GetComponent<Animator>();
            monsterBattleScreenScale = 1.5f;
            monsterBattlePosition = new Vector3(-5.5f, 19, 0);
            resourcesWin = 1300;
            id = 3;
            name = "Molbi";
            monsterBattleName = "MolboroBattle";
            health = 125;
            currentHealth = health;
            resourceMultiplier = 480;
            damageSound = (AudioClip)Resources.Load("MonsterAudio/fx_tentacle_hit_01");
            idleSound = (AudioClip)Resources.Load("MonsterAudio/fx_tentacle_loop");
            monsterExplosionBattleScale = 2;

            transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            transform.localPosition = new Vector3(transform.localPosition.x, CalculatePositionMonsterLevelHeight(), transform.localPosition.z);
        }
    }

    // Use this for initialization
    void Start()
    {

        audiosource = GetComponent<AudioSource>();
        audiosource.clip = idleSound;
        audiosource.volume = 0.5f;
        audiosource.Play();
        if (!exist)
        {
            audiosource.volume = 0;
            InvokeRepeating("FadeIn", 0, 0.01f);
        }
        Init();

    }
    /// <summary>
    /// Returns -0.47 when ResetNumbers is 2, -0.38 when it is 0, 4 or 6, and 0 otherwise. A missing
    /// key reads as 0.
    /// </summary>
    public float CalculatePositionMonsterLevelHeight()
    {
        float y = 0;

        if (PlayerPrefs.GetInt("ResetNumbers") == 0)
        {
            y = -0.38f;
        }
        if (PlayerPrefs.GetInt("ResetNumbers") == 2)
        {
            y = -0.47f;
        }
        if (PlayerPrefs.GetInt("ResetNumbers") == 4)
        {
            y = -0.38f;
        }
        if (PlayerPrefs.GetInt("ResetNumbers") == 6)
        {
            y = -0.38f;
        }
        return y;
    }

    void FadeIn()
    {
        // Starting from 0, it takes about 51 ticks of 0.01 for the volume to pass 0.5 and cancel
        // the repeat.
        if (audiosource.volume <= 0.5f)
        {
            audiosource.volume += 0.01f;
        }
        else
        {
            CancelInvoke("FadeIn");
        }
    }

    /// <summary>
    /// Stops the loop once the volume reaches 0; from the 0.5 set in IsEscaped, that takes about 50
    /// ticks.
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
        audiosource.volume = 0.5f;
        CancelInvoke("FadeIn");
        InvokeRepeating("FadeOut", 0, 0.01f);
        ManageEscape();
        gameObject.GetComponent<MovingMolboro>().ExitMonster();
    }

    /// <summary>
    /// Places the monster at a random x with no fade; because exist is now true, a later Start
    /// keeps the full 0.5 volume.
    /// </summary>
    public override void isAlive()
    {
        CancelInvoke("FadeIn");
        exist = true;
        gameObject.GetComponent<MovingMolboro>().RandomSpawn();
    }
}
