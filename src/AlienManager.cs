/*
 * Sets up an alien monster on top of the shared MonsterManager base. Awake either cancels the
 * monster when a stored boost flag reads 1 or fills in its stats, battle layout and sounds. Start
 * then fetches the audio source and shake component before calling Init, and a mirrored scale is
 * reapplied every frame.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.Utils;
using UnityEngine;

 
public class AlienManager : MonsterManager
{

    ObjectShake obShake;
    public AudioClip spawnSound;

    void Awake()
    {

        if(ObscuredPrefs.GetInt("Active_Boost_boostClickTimePer4") == 1)
        {
            // Returning here skips all stat and clip loading, so nothing set below exists on a
            // cancelled alien.
            MonsterCancel();
            return;
        }

        CheckTutorial();

        wormAnimator = gameObject.GetComponent<Animator>();


        monsterBattleScreenScale = 1.8f;
        monsterBattlePosition = new Vector3(0,38,0);


        resourcesWin = 2000;
        
        id = 2;
        name = "Alien";
        monsterBattleName = "AlienBattle";
        health = 200;
        currentHealth = health;

        resourceMultiplier = 600;
        damageSound = (AudioClip)Resources.Load("MonsterAudio/fx_alien_hit_01");

        idleSound1 = (AudioClip)Resources.Load("MonsterAudio/fx_alien_idle_01");
        idleSound2 = (AudioClip)Resources.Load("MonsterAudio/fx_alien_idle_02");
        spawnSound = (AudioClip)Resources.Load("MonsterAudio/fx_alien_spawn_01");

        monsterExplosionBattleScale = 2f;
    }


    // Use this for initialization
    void Start()
    {
        audiosource = GetComponent<AudioSource>();
        audiosource.volume = 0.4f;
        obShake = gameObject.GetComponent<ObjectShake>();
        


        // The negative x mirrors the sprite horizontally at three times size.
        transform.localScale = new Vector3( -3,3,3);
        Init();
    }

    public void AlienShake()
    {
        obShake.Shake(.25f, .05f);
    }

    void LateUpdate()
    {
        // Runs after Update and animation, so any scale change made earlier in the frame is
        // overwritten with the mirrored scale.
        transform.localScale = new Vector3(-3, 3, 3);
    }

    public override void isAlive()
    {
        wormAnimator.GetComponent<Animator>().SetBool("isAlive", true);

        gameObject.transform.localPosition = new Vector3( 0, 0, 0);
    }


    public void PlayAlienSoundSpawn()
    {
        // Stays silent while another clip is playing or once a battle has begun.
        if (audiosource.isPlaying || battleStarted)
            return;

        audiosource.PlayOneShot(spawnSound);
    }

    public void PlayAlienSoundIdle()
    {
        PlaySoundIdle();
    }

}
