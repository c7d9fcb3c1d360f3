/*
 * Runs the battle screen against the monster tagged "Monster", as a state machine over touch
 * phases, laser flags and repeating Invoke timers. InitBattle resets the laser state, shows this
 * canvas and fades it in, cross-fades into the battle music and locates the monster. From then on,
 * FixedUpdate advances the laser on each physics step while battleStarted is true and the monster
 * is not defeated. A tap goes through DamageMonster for one point of damage. A hold charges fTime
 * past one second, then fires a beam that drains laserRechargeCurrentTime while LaserDamage deals
 * damage on a timer. ManageMonsterHealth calls EndBattle when health reaches zero, and EndBattle
 * pays out rewards and fades back to the planet; Escape and TimeFinishedBattle also return there.
 * Awake and Start must run before InitBattle, and InitBattle must run before any damage call,
 * because it assigns monster.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

/// <summary>
///  Manages the battle between the player and the monster
///  
///  Works like a Finite State Machine with states defined according to user interaction and raycast animations.
///  It has a lot and complicated states so it might not be that simple to understand when to change the state 
/// </summary>
public class BattleManager : MonoBehaviour
{
    //CACHING COMPONENTS
    AudioClip explosionClip;
    /// <summary>
    /// Four laser clips; DamageMonster picks one with Random.Range(0, 4), whose upper bound is
    /// exclusive, so indices 0 to 3 match this array.
    /// </summary>
    AudioClip[] shotClips = new AudioClip[4];
    AudioClip battleMusicClip;
    AudioSource audiosource;
    AudioSource audioSourceBattleMusic;
    AudioSource audioSourceMainTheme;
    /// <summary>
    /// Target volumes read in Start: CrossFadeIn raises the battle music to battleMusicVolume, and
    /// CrossFadeOut restores the main theme to mainThemeVolume.
    /// </summary>
    float battleMusicVolume;
    float mainThemeVolume;

    GameObject areaPianeta;
    MonsterManager monster;
    GameObject meteorSpawner;
    GameObject amazinUfo;
    GameObject tapFireText;
    ObjectShake obShake;
    GameObject spaceShip;

    //CONVENIENCE VARIABLES ABOUT BATTLE
    public bool battleStarted;
    /// <summary>
    /// Set by ManageMonsterHealth once health is zero or below; it stops FixedUpdate's laser
    /// handling and makes the repeating laser callbacks stop or cancel.
    /// </summary>
    bool monsterDefeated;

    //SPACESHIP STATES
    public Sprite firstShipImage;
    /// <summary>
    /// Frame 1 of each hand, loaded in ManageBattleSpaceShipAnimation; InitBattle puts both back on
    /// the hands, and MoveJoystick treats the right one like frame 0 of imageToSwitch.
    /// </summary>
    Sprite firstRightHandImage;
    Sprite firstLeftHandImage;

    /// <summary>
    /// Public, but ManageBattleSpaceShipAnimation overwrites both arrays. imageToSwitch holds
    /// right-hand frames 2 and 3, which alternate for each tap shot. leverImageToSwitch holds
    /// left-hand frame 1 (lever up) and frame 2 (lever down).
    /// </summary>
    public Sprite[] imageToSwitch;
    public Sprite[] leverImageToSwitch;

    //FEATURE: SHOOTING
    public Transform leftShotSpawn;
    public Transform rightShotSpawn;
    public Transform centerShotSpawn;

    /// <summary>
    /// These three public references are overwritten in Awake by child and parent lookups, so any
    /// values set in the Inspector are replaced.
    /// </summary>
    public RectTransform redBar;
    public RectTransform resources;
    public RectTransform resourcesPerSecond;
    public GameObject shotPrefab;
    /// <summary>
    /// A full-screen image whose alpha the fade animations step by 0.01 at a time.
    /// </summary>
    public Image white;
    public Color whiteColor;
    public Color yellowColor;
    private Text nameText;
    private Text hpText;
    GameObject laserCenter;
    GameObject laserSmoke;
    GameObject laser3DEffect1;

    //BAR COMPONENT AND ITS FUNCTIONAL BEHAVIOR
    GameObject whiteBar;

    //LASER SHOT VARIABLES
    float laserRechargeCurrentTime = 1.5f;
    float laserRechargeDuration = 1.5f;

    /// <summary>
    /// The last colour chosen by LaserColor; ModifyColorBar copies it onto the white bar.
    /// </summary>
    private Color32 laserBattleColor = Color.white;

    //Laser variables
    float fTime;
    /// <summary>
    /// Set true when WaitLaserRecharge sees a full meter, false when a touch begins or the beam
    /// fires. While it is false and the beam is not firing, recharging continues.
    /// </summary>
    bool isRecharged;
    /// <summary>
    /// Set when energy hits zero during firing. It blocks loading and firing, and slows the
    /// recharge, until the meter is full again.
    /// </summary>
    bool laserBreak;
    bool laserInit;
    /// <summary>
    /// Set when the beam fires, so the next DamageMonster call only clears it and deals no tap
    /// damage.
    /// </summary>
    bool laserUsed;
    /// <summary>
    /// True from touch Began until firing or release; UserKeepPressed adds time to fTime only while
    /// it holds.
    /// </summary>
    bool laserIsLoading;
    Color32[] colorLaserArray;

    /// <summary>
    /// Damage per LaserDamage tick and horizontal scale of the beam, both chosen by Manage3DTouch
    /// from touch pressure.
    /// </summary>
    int damageLaserValue = 2;
    float scaleLaserValue = 1f;


    //GameObject
    GameObject leftHand;
    GameObject rightHand;

    /// <summary>
    /// Page keys for GUIManager.InitTutorialGUI; the list for pressure-capable devices has a second
    /// page.
    /// </summary>
    ArrayList tutorialFire1;
    ArrayList tutorialFire2;


    /// <summary>
    /// Caches scene objects by exact name, loads audio from Resources, and creates two
    /// AudioSources: one for one-shot effects and one for looping battle music, which does not
    /// autoplay and is started by InitBattle.
    /// </summary>
    void Awake()
    {
        obShake = gameObject.GetComponent<ObjectShake>();
        areaPianeta = GameObject.Find("areapianeta_0");
        meteorSpawner = GameObject.Find("MeteorSpawner");
        spaceShip = GameObject.Find("Spaceship");
        amazinUfo = GameObject.Find("AmazinUfoBound");
        redBar = (RectTransform)transform.FindChild("HealthBar").FindChild("RedBar");
        resources = (RectTransform)transform.parent.FindChild("Resources");
        resourcesPerSecond = (RectTransform)transform.parent.FindChild("ResourcePerSecond");
        tapFireText = GameObject.Find("TapFireText");

        shotClips[0] = (AudioClip)Resources.Load("MonsterAudio/fx_laser_01");
        shotClips[1] = (AudioClip)Resources.Load("MonsterAudio/fx_laser_02");
        shotClips[2] = (AudioClip)Resources.Load("MonsterAudio/fx_laser_03");
        shotClips[3] = (AudioClip)Resources.Load("MonsterAudio/fx_laser_04");
        explosionClip = (AudioClip)Resources.Load("MonsterAudio/fx_monster_explosion_01");
        battleMusicClip = (AudioClip)Resources.Load("MonsterAudio/mx_battle_2");
        audiosource = gameObject.AddComponent<AudioSource>();
        audioSourceBattleMusic = gameObject.AddComponent<AudioSource>();
        audioSourceBattleMusic.clip = battleMusicClip;
        audioSourceBattleMusic.loop = true;
        audioSourceBattleMusic.playOnAwake = false;

        // The main theme source is assigned only when an object with this name exists in the
        // scene.
        if (GameObject.Find("AudioSourceMainPlanet"))
        {
            audioSourceMainTheme = GameObject.Find("AudioSourceMainPlanet").GetComponent<AudioSource>();
        }
        whiteColor = new Color(1, 1, 1, 1);
        yellowColor = new Color(252f / 255f, 217f / 255f, 113f / 255f, 1);
        nameText = transform.FindChild("HealthBar").FindChild("MonsterName").transform.GetComponent<Text>();
        hpText = transform.FindChild("HealthBar").FindChild("MonsterHealth").transform.GetComponent<Text>();

        // Three opaque colours that LaserColor chooses from at random while the laser is active.
        colorLaserArray = new Color32[3]{
            new Color32(174,255,59,255),
            new Color32(255,59,59,255),
            new Color32(59,170,255,255)
        };
        // The white bar and left hand are found in the scene, whereas the right hand is built in
        // Start.
        whiteBar = GameObject.Find("WhiteBar");
        leftHand = GameObject.Find("LeftHand");

        tutorialFire1 = new ArrayList();
        tutorialFire1.Add("battle_tutorial_fire_1");
        tutorialFire2 = new ArrayList();
        tutorialFire2.Add("battle_tutorial_fire_1");
        tutorialFire2.Add("battle_tutorial_fire_2");

        // On pressure-sensitive devices both the current and the full energy drop by 0.5, to 1.0
        // s. The beam then fires for about a second, and a full refill at the normal third rate
        // takes 3 s instead of 4.5 s.
        if (Input.touchPressureSupported)
        {
            laserRechargeCurrentTime -= 0.5f;
            laserRechargeDuration -= 0.5f;
        }
    }

    void Start()
    {
        // Volumes are read in Start rather than Awake, once the sound manager is reachable through
        // both the GameData object and SoundManager.sm.
        battleMusicVolume = GameObject.Find("GameData").GetComponent<SoundManager>().battleMusicVolume;
        mainThemeVolume = SoundManager.sm.mainThemeVolume;

        //Laser Center Fire
        laserCenter = (GameObject)Instantiate((GameObject)Resources.Load("LaserCenter"));
        laserCenter.transform.SetParent(GameObject.Find("ShotCenterSpawnPoint").transform);
        laserCenter.transform.localScale = new Vector3(1, 1, 1);
        laserCenter.transform.localPosition = new Vector3(0, -122, 1);
        //Laser Center Smoke
        laserSmoke = (GameObject)Instantiate((GameObject)Resources.Load("LaserSmoke"));
        laserSmoke.transform.SetParent(GameObject.Find("ShotCenterSpawnPoint").transform);
        laserSmoke.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        laserSmoke.transform.localPosition = new Vector3(0, 102, 1);
        //Laser 3D effect 1
        laser3DEffect1 = (GameObject)Instantiate((GameObject)Resources.Load("3DTouchLaser1"));
        laser3DEffect1.transform.SetParent(GameObject.Find("ShotCenterSpawnPoint").transform);
        laser3DEffect1.transform.localScale = new Vector3(1, 1, 1);
        laser3DEffect1.transform.localPosition = new Vector3(-11, -79, 1);

        //RightHand

        rightHand = new GameObject("RightHand");
        rightHand.AddComponent<RectTransform>();
        rightHand.AddComponent<Image>();
        rightHand.transform.SetParent(GameObject.Find("Spaceship").transform);
        rightHand.transform.SetSiblingIndex(0);
        rightHand.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
        rightHand.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        rightHand.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        rightHand.GetComponent<RectTransform>().offsetMin = new Vector2(-1000, 0);
        rightHand.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        rightHand.transform.localScale = new Vector3(1, 1, 1);
        rightHand.GetComponent<Image>().preserveAspect = true;

        // The Animator must exist before ManageBattleSpaceShipAnimation assigns its controller.
        spaceShip.AddComponent<Animator>();
        ManageBattleSpaceShipAnimation();
    }

    private void ManageBattleSpaceShipAnimation()
    {
        // shipId is fixed at 0, so every path resolves to the Spaceship_0 folder, for example
        // "Image/Battle/Spaceship_0/Right_hand_0/2".
        int shipId = 0;
        firstShipImage = Resources.Load<Sprite>("Image/Battle/Spaceship_" + shipId + "/Spaceship_" + shipId + "/1");
        firstRightHandImage = Resources.Load<Sprite>("Image/Battle/Spaceship_" + shipId + "/Right_hand_" + shipId + "/1");
        firstLeftHandImage = Resources.Load<Sprite>("Image/Battle/Spaceship_" + shipId + "/Left_hand_" + shipId + "/1");

        leverImageToSwitch = new Sprite[]
        {
			Resources.Load<Sprite>("Image/Battle/Spaceship_" + shipId + "/Left_hand_" + shipId + "/1"),
			Resources.Load<Sprite>("Image/Battle/Spaceship_" + shipId + "/Left_hand_" + shipId + "/2")
		};

        imageToSwitch = new Sprite[]
        {
			Resources.Load<Sprite>("Image/Battle/Spaceship_" + shipId + "/Right_hand_" + shipId + "/2"),
			Resources.Load<Sprite>("Image/Battle/Spaceship_" + shipId + "/Right_hand_" + shipId + "/3")
		};

        spaceShip.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animations/Spaceship_" + shipId + "/Spaceship_" + shipId);
        spaceShip.GetComponent<Image>().sprite = firstShipImage;
        rightHand.GetComponent<Image>().sprite = firstRightHandImage;
    }

    //For PC testing. It allows to escape the battle by pressing "Esc"
    void Update()
    {
        // Escape only counts while the battle canvas is fully shown, which means alpha is exactly
        // 1.
        if (GetComponent<CanvasGroup>().alpha == 1 && Input.GetKey(KeyCode.Escape))
        {
            EscapeBattle();
        }
    }


    void FixedUpdate()
    {
        // Runs on physics steps because fTime and the energy both advance by Time.fixedDeltaTime;
        // the bar then shows the energy fraction.
        if (!monsterDefeated && battleStarted)
        {
            ManageShootLaser();
            whiteBar.GetComponent<Image>().fillAmount = GetPercentageLaserValue();
        }


    }

    #region LaserFunctionalities

    /// <summary>
    /// Manages the shot of the laser with its dependent functionalities
    /// </summary>
    void ManageShootLaser()
    {
        // Recharging runs even with no finger down, as long as the beam is not firing and the
        // meter is not yet full.
        if (!laserInit && !isRecharged)
        {
            WaitLaserRecharge();
        }

        // Only the first touch is read; other fingers are ignored.
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);

            // Pressure sets damage and scale before the phase is handled, but a Began phase then
            // resets the scale to 1 for that step.
            if (Input.touchPressureSupported)
            {
                Manage3DTouch(touch);
            }

            ManageLaserTouch(touch);


            // Fires once the hold has charged past one second, provided the beam is not already
            // firing, energy remains and there is no break. At a 0.02 s fixed step, fTime passes 1
            // after about 51 steps of holding.
            if (fTime > 1f && !laserInit && laserRechargeCurrentTime > 0 && !laserBreak)
            {
                //FIRE!!!

                laserIsLoading = false;
                laserInit = true;
                laserUsed = true;
                isRecharged = false;
                fTime = 0;

                laserCenter.transform.GetComponent<Animator>().SetBool("isLoading", false);
                laserCenter.transform.GetComponent<Animator>().SetBool("shotNotHit", true);
                laserCenter.transform.GetComponent<Animator>().SetBool("isFinished", false);
                MoveLever(false);

                // Colours the bar every 0.1 s and deals damage every 0.05 s, about 20 ticks a
                // second. At damage 2 and a full 1.5 s of energy, that is roughly 30 ticks, or 60
                // damage. The release case cancels both.
                InvokeRepeating("ModifyColorBar", 0f, 0.1f);
                InvokeRepeating("LaserDamage", 0f, 0.05f);
            }

            // While the beam fires, each physics step drains energy or triggers the break.
            if (laserInit)
            {
                ShootLaserIfPossible();
            }
        }
    }

    private void Manage3DTouch(Touch touch)
    {
        // Pressure is measured in tenths of the maximum; the thresholds sit at 50% and 80%. With a
        // maximum of 6.0, a pressure of 2.5 gives damage 1, 4.5 gives damage 2 and 5.5 gives
        // damage 3. The values persist until the next pressure reading.
        float maxPressure = (touch.maximumPossiblePressure) / 10f;
        if (touch.pressure <= maxPressure * 5.0f)
        {
            damageLaserValue = 1;
            scaleLaserValue = 0.7f;
        }
        else if (touch.pressure <= maxPressure * 8.0f)
        {
            // Touch pressure was pretty enough to launch the 3D effect animation
            laser3DEffect1.transform.GetComponent<Animator>().SetBool("3DTouch", true);
            damageLaserValue = 2;
            scaleLaserValue = 1f;
        }
        else
        {
            // Touch pressure was very hard so it makes more damage and it ignites the 3D effect animation
            laser3DEffect1.transform.GetComponent<Animator>().SetBool("3DTouch", true);
            damageLaserValue = 3;
            scaleLaserValue = 1.5f;
        }
    }

    void ManageLaserTouch(Touch touch)
    {
        switch (touch.phase)
        {
            case TouchPhase.Began:
                // A new touch always resets the beam scale. Loading only starts when there is no
                // break, so a broken laser still allows taps but cannot charge.
                scaleLaserValue = 1f;
                laserCenter.transform.localScale = new Vector3(1f, 1f, 1f);
                if (!laserBreak)
                {
                    laserIsLoading = true;
                    fTime = 0;
                    isRecharged = false;

                    // Random colouring starts when the touch begins, not when the beam fires, so
                    // the monster and beam flicker while charging.
                    InvokeRepeating("LaserColor", 0f, 0.1f);
                    laserSmoke.GetComponent<Animator>().SetBool("isSmoking", false);
                    laserCenter.transform.GetComponent<Animator>().SetBool("StopLaser", false);
                    laserCenter.transform.GetComponent<Animator>().SetBool("isFinished", false);
                    laserCenter.transform.GetComponent<Animator>().SetBool("isLoading", true);
                    laserCenter.transform.GetComponent<Animator>().SetBool("shotNotHit", false);

                }
                break;

            // Both Stationary and Moved count as holding, so sliding the finger does not interrupt
            // the charge.
            case TouchPhase.Stationary:
                UserKeepPressed();
                break;

            case TouchPhase.Moved:
                UserKeepPressed();
                break;

            // Release ends firing and loading and resets the laser visuals. The damage and
            // colour repeats are cancelled here so damage stops the moment the finger lifts.
            case TouchPhase.Ended:
                fTime = 0;
                laserInit = false;
                laserIsLoading = false;
                // The lever returns up on release; firing set it down.
                MoveLever(true);
                scaleLaserValue = 1f;


                laserCenter.transform.GetComponent<Animator>().SetBool("isLoading", false);
                laserCenter.transform.GetComponent<Animator>().SetBool("shotNotHit", false);
                laserCenter.transform.GetComponent<Animator>().SetBool("isFinished", true);
                laser3DEffect1.transform.GetComponent<Animator>().SetBool("3DTouch", false);
                laserCenter.transform.localScale = new Vector3(1f, 1f, 1f);

                // When idle, the beam image is left white at alpha 70/255.
                laserCenter.GetComponent<Image>().color = new Color32(255, 255, 255, 70);
                monster.SetRealColorMonsterBattle();
                CancelInvoke("LaserColor");
                CancelInvoke("ModifyColorBar");
                CancelInvoke("LaserDamage");
                break;

        }
    }

    void UserKeepPressed()
    {

        // isLoading is cleared every step and set again only while 0 < fTime <= 1, so the loading
        // animation stops once the charge has passed one second.
        laserCenter.transform.GetComponent<Animator>().SetBool("isLoading", false);

        if (fTime > 0f && fTime <= 1f)
        {
            laserCenter.transform.GetComponent<Animator>().SetBool("isLoading", true);
            laserCenter.transform.GetComponent<Animator>().SetBool("shotNotHit", false);
        }

        if (fTime <= 1f && laserIsLoading)
        {
            // fTime stops growing just past 1, so it cannot run on while the player keeps holding
            // after firing.
            fTime += Time.fixedDeltaTime;
        }
    }

    void WaitLaserRecharge()
    {
        // Restores the monster's normal colour on each recharge step, undoing any laser tint.
        monster.GetComponent<MonsterManager>().SetRealColorMonsterBattle();
        if (laserRechargeCurrentTime < laserRechargeDuration)
        {
            // After a break, energy refills at a fifth of real time (0 to 1.5 takes 7.5 s) and the
            // bar blinks once a second. Otherwise the rate is a third (4.5 s) and the blink period
            // is 0.5 s.
            if (laserBreak)
            {
                laserSmoke.GetComponent<Animator>().SetBool("isSmoking", true);
                laserRechargeCurrentTime += Time.fixedDeltaTime / 5f;
                whiteBar.GetComponent<Image>().color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), Mathf.PingPong(Time.time * 2, 1));
            }
            else
            {
                laserRechargeCurrentTime += Time.fixedDeltaTime / 3f;
                whiteBar.GetComponent<Image>().color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), Mathf.PingPong(Time.time * 4, 1));
            }

        }
        else
        {
            // The last step can push energy slightly past the duration. Reaching full clears the
            // break and marks the laser recharged.
            laserSmoke.GetComponent<Animator>().SetBool("isSmoking", false);
            whiteBar.GetComponent<Image>().color = Color.white;
            isRecharged = true;
            laserBreak = false;
        }
    }

    void ShootLaserIfPossible()
    {
        // An empty meter triggers the break. The !laserBreak check plays the break sound only on
        // the first empty step, not on every later one.
        if (laserRechargeCurrentTime <= 0f)
        {
            if (!laserBreak)
            {
                SoundManager.sm.PlayLaserBreak();
            }
            laserBreak = true;
            monster.GetComponent<MonsterManager>().SetRealColorMonsterBattle();
            laserCenter.GetComponent<Image>().color = Color.white;

        }
        else
        {
            monster.GetComponent<MonsterManager>().LerpColorLaser();
            // Drains one second of energy per second of firing, clamped to the range 0 to
            // duration. At a 0.02 s step, 1.5 units last 75 steps.
            laserRechargeCurrentTime = Mathf.Clamp(laserRechargeCurrentTime - Time.fixedDeltaTime, 0, laserRechargeDuration);
        }
    }


    void LaserColor()
    {
        // Once energy is gone or the monster is defeated, this only marks the beam finished and
        // keeps repeating until a CancelInvoke stops it.
        if (laserRechargeCurrentTime <= 0f || monsterDefeated)
        {
            laserCenter.transform.GetComponent<Animator>().SetBool("isFinished", true);
        }
        else
        {
            var laserColor = colorLaserArray[UnityEngine.Random.Range(0, colorLaserArray.Length)];
            monster.GetComponent<MonsterManager>().SetLaserColorMonsterBattle(laserColor);
            laserBattleColor = laserColor;
            laserCenter.GetComponent<Image>().color = laserColor;
        }
    }

    void ModifyColorBar()
    {
        // Unlike LaserColor, this callback cancels itself when energy is empty or the monster is
        // defeated.
        if (laserRechargeCurrentTime <= 0f || monsterDefeated)
        {
            CancelInvoke("ModifyColorBar");
        }
        else
        {
            whiteBar.GetComponent<Image>().color = this.laserBattleColor;
        }
    }

    void LaserDamage()
    {
        // Cancels itself when energy is empty or the monster is defeated, and shows smoke;
        // otherwise it applies the current beam scale and damage.
        if (laserRechargeCurrentTime <= 0f || monsterDefeated)
        {
            laserSmoke.GetComponent<Animator>().SetBool("isSmoking", true);
            CancelInvoke("LaserDamage");
        }
        else
        {
            laserCenter.transform.localScale = new Vector3(scaleLaserValue, 1, 1);
            DamageLaserMonster(damageLaserValue);
        }
    }

    float GetPercentageLaserValue()
    {
        // The bar fill as a fraction; for example 0.75 of 1.5 gives 0.5.
        return laserRechargeCurrentTime / laserRechargeDuration;
    }

    #endregion


    #region BattleFunctionalities

    /// <summary>
    /// Starts the battle against the monster once its set to spawned
    /// </summary>
    public void InitBattle()
    {
        // The tutorial shows once: GetInt returns 0 when the key is missing, and both tutorial
        // methods set it to 1. The 0.5 s delay lets the battle screen start appearing first.
        print("battle Init");
        //TUTORIAL
        if (PlayerPrefs.GetInt("tutorial_battle_fire_1") == 0)
        {
            if (Input.touchPressureSupported)
            {
                Invoke("LaserTutorial3DTouch", 0.5f);
            }
            else
            {
                Invoke("LaserTutorial", 0.5f);
            }
        }

        //GEOMETRY AND INITIATION
        laserCenter.transform.GetComponent<Animator>().SetBool("isLoading", false);
        laserCenter.transform.GetComponent<Animator>().SetBool("isFinished", false);
        laserCenter.transform.GetComponent<Animator>().SetBool("shotNotHit", false);
        laserSmoke.GetComponent<Animator>().SetBool("isSmoking", false);

        leftHand.GetComponent<Image>().sprite = firstLeftHandImage;
        rightHand.GetComponent<Image>().sprite = firstRightHandImage;

        battleStarted = true;
        monsterDefeated = false;
        laserInit = false;
        fTime = 0;
        // Each battle starts with a full meter and no pending charge.
        laserRechargeCurrentTime = laserRechargeDuration;

        // Clears laser timers that may be left over from a previous battle.
        CancelInvoke("LaserColor");
        CancelInvoke("LaserDamage");
        CancelInvoke("ModifyColorBar");

        // Removes damage and reward texts left from the previous battle.
        foreach (Transform child in GameObject.Find("DamageTexts").transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        // Stops a main-theme fade-back that may still be running, so it does not fight the new
        // cross-fade.
        CancelInvoke("CrossFadeOut");

        //Starts the thrill music of the battle playing it
        audioSourceBattleMusic.Play();
        //Sets to 0 the volume due to CrossFadeIn Animation
        audioSourceBattleMusic.volume = 0;

        tapFireText.GetComponent<Text>().text = "TAP TO FIRE";

        // The monster is found by tag at each battle start, and later code depends on this
        // reference.
        monster = GameObject.FindGameObjectWithTag("Monster").GetComponent<MonsterManager>();

        // When the monster does not allow battle music, the track keeps playing at the zero volume
        // set above.
        if (monster.canPlayBattleMusic)
        {
            InvokeRepeating("CrossFadeIn", 0f, 0.01f);
        }

        // Health is reset to its maximum. The "n0" format adds group separators, so a 1500 hp
        // monster can show as "1,500/1,500 hp".
        monster.SetCurrentHealth(monster.GetHealth());
        hpText.text = monster.GetCurrentHealth().ToString("n0") + "/" + monster.GetHealth().ToString("n0") + " hp";
        nameText.text = monster.GetName();
        // Turns off the planet's click collider so it does not react to taps during the battle.
        areaPianeta.GetComponent<BoxCollider2D>().enabled = false;

        //Changes canvas in order to access battle screen
        this.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
        this.gameObject.GetComponent<CanvasGroup>().interactable = true;
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        // The battle button stays off until AnimationScreenFadeIn finishes. The white overlay
        // starts opaque and fades out over about one second (100 calls of 0.01).
        transform.GetComponent<Button>().interactable = false;
        white.color = whiteColor;
        resources.GetComponent<Text>().color = yellowColor;
        resourcesPerSecond.GetComponent<CanvasGroup>().alpha = 0f;
        redBar.GetComponent<Image>().fillAmount = 1.0f;

        whiteBar.GetComponent<Image>().color = Color.white;
        InvokeRepeating("AnimationScreenFadeIn", 0f, 0.01f);

        // Meteors and the UFO are hidden for the battle; Escape and FromBattleToPlanetScreen turn
        // them back on.
        meteorSpawner.SetActive(false);
        amazinUfo.SetActive(false);
    }


    /// <summary>
    /// Damages the Monster when laser is not ready to shoot yet
    /// </summary>
    public void DamageMonster()
    {
        // The first call after the beam has fired only consumes the flag.
        if (laserUsed)
        {
            laserUsed = false;
        }
        else
        {
            audiosource.volume = 0.5f;
            audiosource.PlayOneShot(shotClips[UnityEngine.Random.Range(0, 4)]);
            audiosource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
            tapFireText.GetComponent<Text>().text = string.Empty;
            monster = GameObject.FindGameObjectWithTag("Monster").GetComponent<MonsterManager>();


            // The health check runs after the damage, because it may end the battle.
            InstantiateDamageText();
            NormalShot();
            monster.Damage(1);
            ManageMonsterHealth();
        }
    }


    /// <summary>
    /// Shoots from lasers from both hands
    /// </summary>
    private void NormalShot()
    {
        // Two shot instances are parented to the hand spawn points; each tap also toggles the
        // joystick sprite and shakes this object.
        GameObject shot = Instantiate(shotPrefab);
        GameObject shot2 = Instantiate(shotPrefab);
        shot.transform.SetParent(leftShotSpawn);
        shot.transform.position = leftShotSpawn.position;
        shot.transform.rotation = leftShotSpawn.rotation;
        shot2.transform.SetParent(rightShotSpawn);
        shot2.transform.position = rightShotSpawn.position;
        shot2.transform.rotation = rightShotSpawn.rotation;
        MoveJoystick();

        obShake.Shake(2f, 0.1f);
    }

    /// <summary>
    /// Damages the monster with the shoot laser
    /// </summary>
    /// <param name="damage">Laser damage</param>
    public void DamageLaserMonster(int damage)
    {
        tapFireText.GetComponent<Text>().text = string.Empty;
        // The monster is looked up again on every call, including each 0.05 s laser tick.
        monster = GameObject.FindGameObjectWithTag("Monster").GetComponent<MonsterManager>();
        GameObject tmpDamageText = InstantiateDamageText();
        tmpDamageText.GetComponent<Text>().text = "-" + damage;
        monster.Damage(damage);

        obShake.Shake(2.5f, 0.5f);
        ManageMonsterHealth();
    }


    /// <summary>
    /// Instantiates damage texts whenever the monster is shot
    /// </summary>
    /// <returns>The damage text creted</returns>
    private GameObject InstantiateDamageText()
    {
        GameObject damageText = (GameObject)Instantiate((GameObject)Resources.Load("DamageText"));
        damageText.transform.SetParent(transform.FindChild("DamageTexts"));
        // The text is placed at a random offset: x between -65 and 65, y between -75 and 0.
        damageText.transform.localPosition = new Vector3(UnityEngine.Random.Range(-65f, 65f), UnityEngine.Random.Range(0f, -75f), transform.position.z);

        return damageText;
    }



    /// <summary>
    /// Instantiates exposion effect when monster gets defeated
    /// </summary>
    private void InstantiateExplosion()
    {
        GameObject explosion = (GameObject)Instantiate((GameObject)Resources.Load("Explosion"));
        // The explosion scale comes from the monster's monsterExplosionBattleScale.
        float explosionScale = monster.GetComponent<MonsterManager>().monsterExplosionBattleScale;
        explosion.transform.SetParent(transform.FindChild("Explosion"));
        explosion.transform.localScale = new Vector3(explosionScale, explosionScale, explosionScale);
    }

    /// <summary>
    /// Shows the resources won after the battle and adds it automatically to the actual resource count
    /// </summary>
    private void ShowAndSetResourcesWin()
    {
        GameObject resourceWinText = (GameObject)Instantiate((GameObject)Resources.Load("ResourceWinText"));
        resourceWinText.transform.SetParent(transform.FindChild("DamageTexts"));
        resourceWinText.transform.localPosition = new Vector3(0, -20, 0);
        // The reward is shown as "+" and the amount in "n0" format, then added as a decimal to the
        // resource count on the planet's Click component.
        resourceWinText.GetComponent<Text>().text = "+" + ((double)monster.GetResourcesWin()).ToString("n0");
        areaPianeta.GetComponent<Click>().resurces += (decimal)monster.GetResourcesWin();
    }

    /// <summary>
    /// Manages the monster health. If the monster health reaches 0, the monster is defeated.
    /// </summary>
    private void ManageMonsterHealth()
    {
        // Updates the red bar and hp text. At zero or below it sets the defeat flag before
        // EndBattle, which stops FixedUpdate and the laser timers.
        redBar.GetComponent<Image>().fillAmount = monster.GetPercentageHealth();
        hpText.text = monster.GetCurrentHealth().ToString("n0") + "/" + monster.GetHealth().ToString("n0") + " hp";

        if (monster.GetCurrentHealth() <= 0)
        {
            monsterDefeated = true;
            EndBattle();
        }
    }

    /// <summary>
    /// Joystick behavior when shooting by changing its image
    /// </summary>
    public void MoveJoystick()
    {
        // Alternates the right-hand sprite. From frame 1 or frame 2 it goes to frame 3; from
        // anything else it goes back to frame 2.
        if (rightHand.GetComponent<Image>().sprite == imageToSwitch[0] || rightHand.GetComponent<Image>().sprite == firstRightHandImage)
        {
            rightHand.GetComponent<Image>().sprite = imageToSwitch[1];
        }
        else
        {
            rightHand.GetComponent<Image>().sprite = imageToSwitch[0];
        }

    }

    /// <summary>
    /// Lever behaviors according to how to shoot has taken place
    /// </summary>
    /// <param name="up"></param>
    public void MoveLever(bool up)
    {
        // Up shows leverImageToSwitch[0]; down shows [1].
        if (up)
        {
            leftHand.GetComponent<Image>().sprite = leverImageToSwitch[0];
        }
        else
        {
            leftHand.GetComponent<Image>().sprite = leverImageToSwitch[1];
        }
    }

    /// <summary>
    /// Ends the battle when monster has been defeated
    /// </summary>
    public void EndBattle()
    {

        if (monster.canPlayBattleMusic)
        {
            // Jumps the battle music to its full volume, ending any partial fade-in, before
            // CrossFadeOut lowers it again.
            audioSourceBattleMusic.volume = battleMusicVolume;
        }

        audiosource.volume = 0.7f;
        audiosource.PlayOneShot(explosionClip);
        BattleEndedOrUserEscaped();

        ShowAndSetResourcesWin();
        InstantiateExplosion();
        GemsExplosion();

        // The coin is only possible when GameData.mcActive is set, and then with a 50% chance.
        if (GameObject.Find("GameData").GetComponent<GameData>().mcActive && UnityEngine.Random.Range(0f, 1f) <= 0.5f)
        {
            GetBattleCoinWin();
        }

        monster.IsKilled();
        transform.GetComponent<Button>().interactable = false;
        // Music fades immediately; the white screen fade begins after 1.5 s and switches to the
        // planet screen when it completes.
        InvokeRepeating("CrossFadeOut", 0f, 0.01f);
        InvokeRepeating("AnimationScreenFadeOut", 1.5f, 0.01f);

        // Stored monster spawn data is reset to 0.
        PlayerPrefs.SetInt("CurrentMonsterID", 0);
        PlayerPrefs.SetInt("SpawnTimeStamp", 0);
        PlayerPrefs.SetFloat("CurrentMonsterPosition", 0);

    }

    public void EscapeBattle()
    {
        // Plays the click sound, then leaves at once with no screen fade.
        SoundManager.sm.PlayClickAudio();
        this.Escape();
    }

    /// <summary>
    /// Escape in order to go to the previous canvas 
    /// </summary>
    public void Escape()
    {

        // Leaves without a fade or rewards. It hands control back to the monster (flag, collider,
        // battle display, death-time check) and then shows the planet.
        BattleEndedOrUserEscaped();

        if (monster.canPlayBattleMusic)
        {
            audioSourceBattleMusic.volume = battleMusicVolume;
            InvokeRepeating("CrossFadeOut", 0f, 0.01f);
        }

        monster.GetComponent<MonsterManager>().battleStarted = false;
        monster.GetComponent<BoxCollider2D>().enabled = true;
        monster.DestroyMonsterBattleScreen();
        monster.checkDeathTime();
        FromBattleToPlanetScreen();
        meteorSpawner.SetActive(true);
        amazinUfo.SetActive(true);
    }

    /// <summary>
    /// Fades the screen to white over about one second and calls Escape after 1 s.
    /// </summary>
    public void TimeFinishedBattle()
    {
        transform.GetComponent<Button>().interactable = false;
        InvokeRepeating("AnimationScreenFadeOut", 0f, 0.01f);
        Invoke("Escape", 1f);
    }

    private void BattleEndedOrUserEscaped()
    {
        // Resets the laser visuals and cancels the three laser timers and CrossFadeIn. It leaves
        // CrossFadeOut alone, because callers start it afterwards.
        laser3DEffect1.transform.GetComponent<Animator>().SetBool("3DTouch", false);
        laserCenter.transform.GetComponent<Animator>().SetBool("isLoading", false);
        laserCenter.transform.GetComponent<Animator>().SetBool("isFinished", true);
        laserCenter.transform.GetComponent<Animator>().SetBool("shotNotHit", false);
        laserSmoke.GetComponent<Animator>().SetBool("isSmoking", false);
        whiteBar.GetComponent<Image>().color = Color.white;
        CancelInvoke("LaserColor");
        CancelInvoke("LaserDamage");
        CancelInvoke("ModifyColorBar");
        CancelInvoke("CrossFadeIn");
    }


    /// <summary>
    /// Instantiates the coin win when user kills the monster during the battle
    /// </summary>
    private void GetBattleCoinWin()
    {
        // Spawns a coin and a coin text, then adds one coin through CoinManagerScript.
        GameObject battleCoin = (GameObject)Instantiate((GameObject)Resources.Load("CoinBattleWin"));
        battleCoin.transform.SetParent(transform.FindChild("GemsExplosion"));
        battleCoin.transform.localPosition = new Vector3(0, 30, 0);
        battleCoin.transform.localScale = new Vector3(4, 4, 4);

        GameObject coinText = (GameObject)Instantiate((GameObject)Resources.Load("CoinCanvasWin"));
        coinText.transform.SetParent(transform.FindChild("DamageTexts"));
        coinText.transform.localPosition = new Vector3(-6, -70, 0);
        coinText.transform.localScale = new Vector3(1, 1, 1);

        //Sums and save automatically the value
        CoinManagerScript.cm.AddSaveShowCoin(1);
    }


    /// <summary>
    /// Spawns the gems whenever user kills the monster during battle
    /// </summary>
    private void GemsExplosion()
    {
        // Spawns 30 gem instances under the GemsExplosion child.
        for (int i = 0; i < 30; i++)
        {
            GameObject gem = (GameObject)Instantiate((GameObject)Resources.Load("Gem"));
            gem.transform.SetParent(transform.FindChild("GemsExplosion"));
        }
    }

    /// <summary>
    /// Changes the whole canvas from battle screen to previous planet screen
    /// </summary>
    private void FromBattleToPlanetScreen()
    {
        //Changes canvas in order to return to the planet
        areaPianeta.GetComponent<BoxCollider2D>().enabled = true;
        // Hides and disables the battle canvas, restores the planet UI, and destroys everything
        // under MonsterBattle.
        this.gameObject.GetComponent<CanvasGroup>().alpha = 0f;
        this.gameObject.GetComponent<CanvasGroup>().interactable = false;
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        resources.GetComponent<Text>().color = whiteColor;
        resourcesPerSecond.GetComponent<CanvasGroup>().alpha = 1f;
        meteorSpawner.SetActive(true);
        amazinUfo.SetActive(true);
        battleStarted = false;

        foreach (Transform child in GameObject.Find("MonsterBattle").transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }
    #endregion


    #region SoundAndScreenFadeAnimation
    /// <summary>
    ///  Fades in the transition animation from any canvas to battle 
    /// </summary>
    private void AnimationScreenFadeIn()
    {
        // Each call lowers alpha by 0.01. At a 0.01 s interval, a full fade from 1 to 0 takes
        // about 100 calls; the button is re-enabled at the end.
        if ((white.color.a > 0))
        {
            float newOpacity = (white.color.a - 0.01f);
            white.color = new Color(1, 1, 1, newOpacity);
        }
        else
        {
            CancelInvoke("AnimationScreenFadeIn");
            transform.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    ///  Fades out the transition animation
    /// </summary>
    private void AnimationScreenFadeOut()
    {

        // The reverse fade: once the overlay is opaque, it stops itself and switches to the planet
        // screen.
        if ((white.color.a >= 1))
        {
            CancelInvoke("AnimationScreenFadeOut");
            FromBattleToPlanetScreen();
        }
        else
        {
            float newOpacity = (white.color.a + 0.01f);
            white.color = new Color(1, 1, 1, newOpacity);
        }

    }


    /// <summary>
    /// Fades-in battle music while main music fades-out
    /// </summary>
    void CrossFadeIn()
    {
        // Cancels any fade-back on every step. Both volumes move by 0.01 per call until the main
        // theme is at 0 and the battle music has reached its target.
        CancelInvoke("CrossFadeOut");
        if (audioSourceMainTheme.volume <= 0f && audioSourceBattleMusic.volume >= battleMusicVolume)
        {
            CancelInvoke("CrossFadeIn");
        }
        else
        {
            audioSourceMainTheme.volume -= 0.01f;
            audioSourceBattleMusic.volume += 0.01f;
        }
    }

    /// <summary>
    /// Fades-in main music while battle music fades-out
    /// </summary>
    void CrossFadeOut()
    {
        // Each side moves only until it reaches its target. For example, battle music at 0.5 needs
        // 50 calls to reach 0; the track is stopped once both targets are met.
        CancelInvoke("CrossFadeIn");
        if (audioSourceBattleMusic.volume <= 0f && audioSourceMainTheme.volume >= mainThemeVolume)
        {
            CancelInvoke("CrossFadeOut");
            audioSourceBattleMusic.Stop();
        }
        else
        {
            if (audioSourceMainTheme.volume < mainThemeVolume)
            {
                audioSourceMainTheme.volume += 0.01f;
            }
            if (audioSourceBattleMusic.volume > 0f)
            {
                audioSourceBattleMusic.volume -= 0.01f;
            }
        }
    }
    #endregion


    #region TutorialMethods
    /// <summary>
    /// TUTORIAL: Initates the tutorial of the fire laser in battle
    /// </summary>
    public void LaserTutorial()
    {
        // Both tutorials set the same key, so seeing either one prevents both in later battles.
        GUIManager.Instance.InitTutorialGUI(tutorialFire1, "TutorialBattleFire1", null);
        PlayerPrefs.SetInt("tutorial_battle_fire_1", 1);
        SoundManager.sm.PlaySonarSound();
    }

    /// <summary>
    /// TUTORIAL: Initates the tutorial of the 3DTouch fire laser in battle
    /// </summary>
    public void LaserTutorial3DTouch()
    {
        // The pressure-capable variant shows the two-page list under the same tutorial name.
        GUIManager.Instance.InitTutorialGUI(tutorialFire2, "TutorialBattleFire1", null);
        PlayerPrefs.SetInt("tutorial_battle_fire_1", 1);
        SoundManager.sm.PlaySonarSound();

    }
    #endregion

}
