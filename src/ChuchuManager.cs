/*
 * Sets up the hopping blue monster on top of MonsterManager. Awake either cancels it when a stored
 * boost flag reads 1 or sets its stats, battle layout, hit sound and three jump clips. Start
 * starts audio, fixes scale and height, then calls Init. Movement is handed to the sibling
 * MovingChuchu component, which isAlive and IsEscaped drive.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.Utils;
using UnityEngine;

 
public class ChuchuManager : MonsterManager
{
    public AudioClip idleSound;
    public bool exist;

    public AudioClip[] audioClipsJumpToPlay;

    void Awake()
    {

        if(ObscuredPrefs.GetInt("Active_Boost_boostClickTimePer4") == 1)
        {
            MonsterCancel();
            return;
        }

        CheckTutorial();

        wormAnimator = gameObject.GetComponent<Animator>();


        monsterBattleScreenScale = 1.7f;
        monsterBattlePosition = new Vector3(2.7f, 26, 0);


        resourcesWin = 1100;
        
        id = 5;
        name = "Muchu";
        monsterBattleName = "ChuchuBattle";
        health = 85;
        currentHealth = health;

        resourceMultiplier = 460;
        damageSound = (AudioClip)Resources.Load("MonsterAudio/Chuchu/fx_blue_monster_jump_hit");
        monsterExplosionBattleScale = 2f;

        // PlayChuchuSoundJump picks among exactly these three clips.
        audioClipsJumpToPlay = new AudioClip[3]{ (AudioClip)Resources.Load("MonsterAudio/Chuchu/fx_blue_monster_jump_1"), (AudioClip)Resources.Load("MonsterAudio/Chuchu/fx_blue_monster_jump_2"), (AudioClip)Resources.Load("MonsterAudio/Chuchu/fx_blue_monster_jump_3")};

    }


    // Use this for initialization
    void Start()
    {

        audiosource = GetComponent<AudioSource>();
        audiosource.volume = 0.4f;
        audiosource.Play();

        transform.localScale = new Vector3(3, 3, 3);
        // The returned value replaces local y outright rather than adding to it.
        transform.localPosition = new Vector3(transform.localPosition.x, CalculatePositionMonsterLevelHeight(), transform.localPosition.z);

        Init();
    }

    /// <summary>
    /// Returns 0.1 when the ResetNumbers preference is 0, 2, 4 or 6, and 0 for any other value (3
    /// yields 0). A missing key reads as 0 and so yields 0.1.
    /// </summary>
    public float CalculatePositionMonsterLevelHeight()
    {
        float offset = 0;

       

        if (PlayerPrefs.GetInt("ResetNumbers") == 0)
        {
            offset = .1f;
        }

        if (PlayerPrefs.GetInt("ResetNumbers") == 2)
        {
            offset = .1f;
        }

        if (PlayerPrefs.GetInt("ResetNumbers") == 4)
        {
            offset = .1f;
        }

        if (PlayerPrefs.GetInt("ResetNumbers") == 6)
        {
            offset = .1f;
        }

        return offset; 

    }

    public override void IsEscaped()
    {
        audiosource.volume = .5f;

        // Hands escape to MovingChuchu: the flag stops random turns, and ExitMonster speeds the
        // monster off screen.
        ManageEscape();
        gameObject.GetComponent<MovingChuchu>().isEscaped = true;
        gameObject.GetComponent<MovingChuchu>().ExitMonster();
    }

    public override void isAlive()
    {
        exist = true;
        // Places the monster at a random x inside the view through MovingChuchu.
        gameObject.GetComponent<MovingChuchu>().RandomSpawn();
    }

    public void PlayChuchuSoundJump()
    {
        if (audiosource.isPlaying || battleStarted)
            return;

        // The int Range excludes the upper bound, so each index from 0 to Length-1 can be picked.
        audiosource.PlayOneShot(audioClipsJumpToPlay[Random.Range(0, audioClipsJumpToPlay.Length)]);
    }
}
