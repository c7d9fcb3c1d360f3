// Builders for what visits the Planet scenes (meteors, UFO package, monsters and battle, power-ups, scenery),
// the comet swarm scenes, and the prefabs their scripts load, set up as the scene files would be.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds what the Planet and comet swarm scenes need, and the prefabs their scripts load. Register
/// runs once and registers the swarm scenes and the shared prefabs. Build runs inside a Planet
/// scene build, and CometSwarn builds one swarm stage. Prefab collects objects in pending, and each
/// of these three ends with Seal, which turns them into prefabs.
/// </summary>
public static class PlanetEncounters
{
    /// <summary>
    /// Created the first time it is needed and kept inactive, so prefabs built under it run no
    /// Awake or Start. Unity's == also counts a destroyed holder as null, so another one is then
    /// made.
    /// </summary>
    static Transform holder;
    /// <summary>
    /// Pairs of load path and object waiting for Seal. A null path makes an unregistered prefab
    /// that is only referenced directly.
    /// </summary>
    static readonly List<(string, GameObject)> pending = new List<(string, GameObject)>();
    /// <summary>
    /// Both walls are placed on this layer, and the walkers' whatIsWall mask selects it as 1
    /// &lt;&lt; 8.
    /// </summary>
    const int WallLayer = 8;
    /// <summary>
    /// The order matters: Build takes index 3 (Cthulhu) apart from the other five.
    /// </summary>
    static readonly string[] monsters = { "Worm", "Alien", "Molboro", "Cthulhu", "Chuchu", "Dragon" };

    // An object (RectTransform, as every object here) under parent with the given components.
    static GameObject Go(string name, Transform parent, params Type[] comps)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (Type t in comps) g.AddComponent(t);
        return g;
    }

    // Inspector fields set by name/value pairs.
    static T Set<T>(T c, params object[] kv)
    {
        // kv alternates field name and value, so ("speed", 0.3f, "timeToChange", 5f) sets two
        // fields. A name with no public field makes GetField return null, and the call fails.
        for (int i = 0; i < kv.Length; i += 2) c.GetType().GetField((string)kv[i]).SetValue(c, kv[i + 1]);
        return c;
    }

    static T Add<T>(string name, Transform parent, params Type[] comps) where T : Component { return Go(name, parent, comps).AddComponent<T>(); }

    static Button Btn(string name, Transform parent, UnityAction call)
    {
        Button b = Add<Button>(name, parent, typeof(Image));
        b.onClick.AddListener(call);
        return b;
    }

    // A prefab: built under an inactive holder so nothing wakes; Seal then takes it out as an asset (registered when
    // path is set). Buttons inside a prefab call the prefab's components; Instantiate points them at the copy's.
    static GameObject Prefab(string path, string name, params Type[] comps)
    {
        // Every prefab is parented under the inactive holder and queued in pending until Seal.
        if (holder == null) { holder = new GameObject("PrefabHolder").transform; holder.gameObject.SetActive(false); }
        GameObject g = Go(name, holder, comps);
        pending.Add((path, g));
        return g;
    }

    static void Seal()
    {
        // Registered prefabs become loadable by path; the others are only turned into prefabs.
        // Clearing the list keeps a later Seal from handling them again.
        foreach (var (path, g) in pending) if (path == null) Host.AsPrefab(g); else Host.RegisterPrefab(path, g);
        pending.Clear();
    }

    static GameObject Art(GameObject g, float alpha = 1)
    {
        // Reuses an existing SpriteRenderer or adds one. The sprite is a Resources asset named
        // after the object, and alpha 0 gives an invisible renderer.
        SpriteRenderer r = g.GetComponent<SpriteRenderer>() ?? g.AddComponent<SpriteRenderer>();
        r.sprite = Resources.Load<Sprite>(g.name);
        r.color = new Color(1, 1, 1, alpha);
        return g;
    }

    static Rigidbody2D Body(GameObject g, float gravity = 0)
    {
        Rigidbody2D rb = g.AddComponent<Rigidbody2D>();
        // The default gravity of 0 keeps the body where it is placed; the package passes 1 so it
        // falls.
        rb.gravityScale = gravity;
        return rb;
    }

    static AudioClip Clip(string name) { return Resources.Load<AudioClip>(name); }

    // An animation clip whose events send these methods to the animator's object at these times, once or every loop.
    static AnimationClip Animation(string name, float length, bool loop, params (string method, float time)[] events)
    {
        // Loop clips repeat, so their events fire every cycle; Once clips fire each event a single
        // time.
        var clip = new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
        foreach (var (method, time) in events) clip.AddEvent(new AnimationEvent { functionName = method, time = time });
        return clip;
    }

    // The animator's controller: its states are these clips, the first one the default.
    static RuntimeAnimatorController Controller(params AnimationClip[] clips) { return new RuntimeAnimatorController { name = clips[0].name, animationClips = clips }; }

    static Type Game(string name) { return typeof(Click).Assembly.GetType(name); }

    public static void Register()
    {
        // stage is a per-iteration copy, so each registered lambda builds its own stage.
        for (int n = 1; n <= 4; n++) { int stage = n; Host.RegisterScene(n == 1 ? "CometSwarn" : "CometSwarn" + n, () => CometSwarn(stage)); }

        // Sounds the monsters and the battle load by path without a type (Resources.Load(path) as AudioClip).
        foreach (string a in ("fx_laser_01 fx_laser_02 fx_laser_03 fx_laser_04 fx_monster_explosion_01 mx_battle_2 fx_worm_hit_01 fx_worm_idle_01 "
            + "fx_worm_idle_02 fx_worm_spawn_01 fx_alien_hit_01 fx_alien_idle_01 fx_alien_idle_02 fx_alien_spawn_01 fx_tentacle_hit_01 fx_tentacle_loop "
            + "Cthulhu/fx_cthulhu_hit Cthulhu/fx_cthulhu_loop Cthulhu/fx_cthulhu_idle_1 Cthulhu/fx_cthulhu_idle_2 Chuchu/fx_blue_monster_jump_hit "
            + "Chuchu/fx_blue_monster_jump_1 Chuchu/fx_blue_monster_jump_2 Chuchu/fx_blue_monster_jump_3 Tridley/fx_tridley_hit "
            + "Tridley/fx_tridley_noise Tridley/fx_tridley_flap1 Tridley/fx_tridley_flap2 Tridley/fx_tridley_flap3").Split(' '))
            Host.RegisterAsset("MonsterAudio/" + a, new AudioClip { name = a.Substring(a.LastIndexOf('/') + 1) });

        // Monsters on the planet and their battle pictures.
        foreach (string m in monsters)
        {
            // Each monster prefab sits at "MonsterPlanet/<name>", which Build loads back in the
            // same order.
            GameObject g = Art(Prefab("MonsterPlanet/" + m, m, typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D)));
            g.tag = "Monster";
            if (m == "Alien") g.AddComponent<ObjectShake>();
            if (m == "Cthulhu") g.GetComponent<AudioSource>().loop = true;
            if (Game("Moving" + m) != null) g.AddComponent(Game("Moving" + m));
            g.AddComponent(Game(m + "Manager"));
            // The battle picture is a UI Image prefab at "MonsterBattle/<name>Battle".
            GameObject b = Prefab("MonsterBattle/" + m + "Battle", m + "Battle", typeof(Image), typeof(Animator), typeof(AudioSource));
            if (Game("PlayAudio" + m) != null) b.AddComponent(Game("PlayAudio" + m));
            // The clips' events: a new monster's spawn clip makes its sound once and passes on to its cycle, which makes
            // the idle, wing and jump sounds and the Alien's shake; Chuchu's walk cycle moves it in steps (the worm takes
            // its stage's controller, below); the battle pictures' idle cycles make their sounds.
            if (m == "Chuchu") g.GetComponent<Animator>().runtimeAnimatorController = Controller(Animation("ChuchuWalk", 1, true, ("ChangeCanMove", 0.2f), ("PlayChuchuSoundJump", 0.2f), ("ChangeCanMove", 0.8f)));
            if (m == "Alien") g.GetComponent<Animator>().runtimeAnimatorController = Controller(Animation("AlienSpawn", 1, false, ("PlayAlienSoundSpawn", 0)),
                Animation("AlienIdle", 3, true, ("AlienShake", 0.5f), ("PlayAlienSoundIdle", 1.5f)));
            if (m == "Dragon") g.GetComponent<Animator>().runtimeAnimatorController = Controller(Animation("DragonFly", 1, true, ("PlayDragonSoundWing", 0.5f)));
            if (m == "Alien") b.GetComponent<Animator>().runtimeAnimatorController = Controller(Animation("AlienIdle", 3, true, ("PlaySoundIdleAlien", 1.5f)));
            if (m == "Dragon") b.GetComponent<Animator>().runtimeAnimatorController = Controller(Animation("DragonIdle", 1, true, ("PlaySoundIdleDragon", 0), ("PlaySoundWingDragon", 0.5f)));
        }
        for (int n = 1; n <= 4; n++)
        {
            // Stages 1..4 each get a worm controller (spawn once, then an idle loop with a sound
            // at 2 s) and a battle controller.
            Host.RegisterAsset("Animations/Worms/Worm_" + n + "/Worm_" + n + "_Controller", Controller(Animation("Worm_" + n + "_Spawn", 1, false, ("PlayWormSoundSpawn", 0)),
                Animation("Worm_" + n + "_Idle", 4, true, ("PlaySoundWormIdle", 2))));
            Host.RegisterAsset("Animations/Worms/Worm_" + n + "/WormBattle" + n, Controller(Animation("WormBattle" + n, 3, true, ("PlaySoundIdleWorm", 1.5f))));
        }
        GameObject tutorial = Prefab("NotificationMonster/TutorialMonster", "TutorialMonster", typeof(Image));
        Btn("TutorialMonsterOk", tutorial.transform, tutorial.AddComponent<DestroyTutorialMonster>().Destroy);
        Prefab("Objects/BreakingObject", "BreakingObject", typeof(SpriteRenderer));

        // Power-ups: the coin monster and the parachute with its message.
        GameObject fly = Prefab("MonsterPlanet/MonsterFly", "MonsterFly", typeof(AudioSource), typeof(BoxCollider2D), typeof(MonsterCoinMovement));
        fly.tag = "PowerUpWin";
        Art(Go("CoinMonster", fly.transform));
        // The parachute and the coin monster share the "PowerUpWin" tag.
        GameObject para = Art(Prefab("Parachute", "Parachute", typeof(AudioSource), typeof(BoxCollider2D), typeof(ParachuteMovement)));
        para.tag = "PowerUpWin";
        GameObject msg = Prefab("ParachuteMessage", "ParachuteMessage", typeof(Image), typeof(UnityAds_CS));
        ParachuteMessageManager pm = msg.AddComponent<ParachuteMessageManager>();
        Add<Text>("ParachuteText", msg.transform);
        Btn("ParachuteVideoButton", msg.transform, pm.ShowVideo);
        Btn("ParachuteCloseButton", msg.transform, pm.Close);

        // Battle effects.
        Prefab("LaserCenter", "LaserCenter", typeof(Image), typeof(Animator));
        Prefab("LaserSmoke", "LaserSmoke", typeof(Image), typeof(Animator));
        Prefab("3DTouchLaser1", "3DTouchLaser1", typeof(Image), typeof(Animator));
        Prefab("DamageText", "DamageText", typeof(Text), typeof(DamageScript)).GetComponent<Text>().text = "-1";
        Prefab("Explosion", "Explosion", typeof(Image), typeof(Animator), typeof(ExplosionManager));
        Prefab("ResourceWinText", "ResourceWinText", typeof(Text), typeof(ResourcesWinScript));
        foreach (string coin in new[] { "CoinBattleWin", "CoinCanvasWin" })
            Prefab(coin, coin, coin == "CoinBattleWin" ? typeof(Image) : typeof(Text), typeof(CoinPrefabManager)).AddComponent<DestroyObjectOverTime>().lifeTime = 2;
        Set(Prefab("Gem", "Gem", typeof(Image)).AddComponent<RupeeManager>(), "scale", new Vector3(1, 1, 1));
        // Everything queued since the start of Register becomes a registered prefab.
        Seal();
    }

    public static void Build()
    {
        // Needs a scene that already has "ResourcePerSecond". Its parent is used as the canvas for
        // the battle and package panels.
        Transform canvas = GameObject.Find("ResourcePerSecond").transform.parent;
        GameObject rps = GameObject.Find("ResourcePerSecond");
        // Adds a CanvasGroup only if none is there, so repeated builds do not stack them.
        if (rps.GetComponent<CanvasGroup>() == null) rps.AddComponent<CanvasGroup>();

        // Meteors (BattleManager hides "MeteorSpawner" during a battle).
        Meteors(Go("MeteorSpawner", null).transform, false);

        // UFO: AmazinUfo sends a ship; a tap drops the package; landing on ColliderPacco opens AmazinCanvas.
        GameObject pack = Art(Prefab(null, "AmazinPack", typeof(BoxCollider2D), typeof(AmazinPack), typeof(Landing)));
        Body(pack, 1);
        GameObject ufo = Art(Prefab(null, "Ufo", typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource)));
        ufo.tag = "Ufo";
        // Gravity 0 keeps the ship flying along the path its offsets give.
        Body(ufo);
        Set(ufo.AddComponent<UfoMovement>(), "speedOffsetX", 2f, "timeOffsetX", 4f, "speedOffsetY", 1f, "timeOffsetY", 2f,
            "timeBeforeDie", 12f, "packPref", pack, "audio", Clip("fx_ufo"), "kaching", Clip("fx_kaching"));
        GameObject bound = Go("AmazinUfoBound", null);
        Set(bound.AddComponent<AmazinUfo>(), "ufoPref", ufo, "startPosSx", Go("StartPosSx", bound.transform).transform,
            "startPosDx", Go("StartPosDx", bound.transform).transform);
        // The ship starts at one of two points 7 units left or right, 3 units up.
        bound.transform.Find("StartPosSx").localPosition = new Vector3(-7, 3, 0);
        bound.transform.Find("StartPosDx").localPosition = new Vector3(7, 3, 0);
        GameObject ground = Go("ColliderPacco", null);
        // A 30 by 1 box at y = -2. A package counts as landed when |x| ≤ 15 and y is between -2.5
        // and -1.5.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(30, 1);
        ground.transform.localPosition = new Vector3(0, -2, 0);
        GameObject amazin = Go("AmazinCanvas", canvas, typeof(Image));
        AmazinCanvas ac = amazin.AddComponent<AmazinCanvas>();
        // The reward panel takes the kept GameData's UnityAds_CS, so GameData must exist
        // (Persistent.Ensure).
        Set(ac, "self", amazin, "unityAds", GameObject.Find("GameData").GetComponent<UnityAds_CS>(), "videoButton", Btn("AmazinRewardButton", amazin.transform, ac.getReward),
            "resLabel", Add<Text>("AmazinResText", amazin.transform), "testo", Add<Text>("AmazinText", amazin.transform),
            "diamantino", Go("AmazinDiamond", amazin.transform, typeof(Image)).transform, "collect", Resources.Load<Sprite>("collect"),
            "video", Resources.Load<Sprite>("video"), "kachink", Clip("fx_kachink"), "timeRewardCollect", 30, "timeRewardVideo", 60,
            "minRewCollect", 500, "minRewVideo", 1000);
        Btn("AmazinCloseButton", amazin.transform, ac.close);

        // The planet's music, which the battle and Cthulhu fade against (and the map's, which Cthulhu mutes).
        AudioSource music = Add<AudioSource>("AudioSourceMainPlanet", null);
        // Looping at half volume.
        music.clip = Resources.Load<AudioClip>("Audio/mx_planet"); music.loop = true; music.volume = 0.5f;
        // Made silent on purpose (playOnAwake off); it exists so Cthulhu has a map source to mute.
        Add<AudioSource>("AudioSourceMainMap", null).playOnAwake = false;

        // Monster visits: the spawner, the red sky Cthulhu brings, the characters that pause.
        GameObject[] kinds = Array.ConvertAll(monsters, m => (GameObject)Resources.Load("MonsterPlanet/" + m));
        // The regular spawn list is Worm, Alien, Molboro, Chuchu and Dragon; Cthulhu (index 3) is
        // kept as the separate cthulhuSpawn.
        Set(Add<EnemySpawnerScript>("EnemySpawner", null), "enemiesToSpawn", new[] { kinds[0], kinds[1], kinds[2], kinds[4], kinds[5] }, "cthulhuSpawn", kinds[3]);
        // Fully transparent and pushed back to z = 10 until a Cthulhu visit shows it.
        Art(Go("redBackground", null), 0).transform.localPosition = new Vector3(0, 0, 10);
        Add<PlayerManager>("PlayerManager", null);
        Scenery(Go("CharacterCollector", null).transform);

        // Battle screen on the planet's canvas, beside "Resources" and "ResourcePerSecond".
        GameObject battle = Go("BattleScene", canvas, typeof(Image), typeof(ObjectShake));
        CanvasGroup cg = battle.AddComponent<CanvasGroup>();
        // The battle screen starts invisible and lets touches through to the planet until
        // BattleManager fades it in.
        cg.alpha = 0; cg.interactable = false; cg.blocksRaycasts = false;
        Button fire = battle.AddComponent<Button>();
        BattleManager bm = battle.AddComponent<BattleManager>();
        // The fire button's Animation transition: its "Normal" state, entered once the fade-in makes it interactable, ends
        // the battle after the monsters' battleDuration (120 s); "Disabled" (a win, an escape, the time-out) stops it.
        fire.transition = Selectable.Transition.Animation;
        battle.AddComponent<Animator>().runtimeAnimatorController = Controller(Animation("Normal", 120, false, ("TimeFinishedBattle", 120)), Animation("Disabled", 1, false));
        fire.onClick.AddListener(bm.DamageMonster);
        Transform t = battle.transform, bar = Go("HealthBar", t).transform;
        Go("RedBar", bar, typeof(Image));
        Add<Text>("MonsterName", bar);
        Add<Text>("MonsterHealth", bar);
        foreach (string n in new[] { "DamageTexts", "Explosion", "GemsExplosion", "MonsterBattle", "ShotCenterSpawnPoint" }) Go(n, t);
        Go("LeftHand", Go("Spaceship", t, typeof(Image)).transform, typeof(Image));
        Go("WhiteBar", t, typeof(Image));
        Add<Text>("TapFireText", t);
        // The shot is a prefab, so BattleManager clones it for each shot.
        GameObject shot = Prefab(null, "Shot", typeof(Image), typeof(Animator), typeof(ShotManager));
        Set(bm, "leftShotSpawn", Go("LeftShotSpawn", t).transform, "rightShotSpawn", Go("RightShotSpawn", t).transform,
            "centerShotSpawn", t.Find("ShotCenterSpawnPoint"), "shotPrefab", shot, "white", Add<Image>("White", t));
        Btn("EscapeBattleButton", t, bm.EscapeBattle);
        Seal();
    }

    static void Meteors(Transform parent, bool swarm)
    {
        // Unregistered prefabs shared by every meteor below; each clone disappears after 1 s.
        TextMesh values = Prefab(null, "MeteorValue", typeof(TextMesh), typeof(DestroyObjectOverTime)).GetComponent<TextMesh>();
        values.GetComponent<DestroyObjectOverTime>().lifeTime = 1;
        ParticleSystem rupees = Prefab(null, "MeteorRupees", typeof(ParticleSystem), typeof(DestroyObjectOverTime)).GetComponent<ParticleSystem>();
        rupees.GetComponent<DestroyObjectOverTime>().lifeTime = 1;
        var kinds = new List<(string, Type, bool)> { ("Meteor", typeof(MeteorsBehavior), false), ("MeteorGolden", typeof(MeteorsBehaviorGolden), false),
            ("MeteorOrange", typeof(MeteorsBehaviorOrange), false), ("MeteorRed", typeof(MeteorsBehaviorRed), false) };
        // Only the swarm adds four sideways meteors, at list indices 4..7.
        if (swarm) for (int i = 1; i <= 4; i++) kinds.Add(("MeteorSideways" + i, typeof(MeteorsBehavior), true));
        for (int i = 0; i < kinds.Count; i++)
        {
            var (name, type, sideways) = kinds[i];
            GameObject g = Art(Go(name, parent, typeof(BoxCollider2D), typeof(Animator)));
            Body(g);
            // Falling meteors start at y = 6 with x = -2, -0.5, 1 and 2.5. Sideways ones have y =
            // i - 4 (0..3); even i starts at x = -7 and odd i at x = 7.
            g.transform.localPosition = sideways ? new Vector3(i % 2 == 0 ? -7 : 7, i - 4, 0) : new Vector3(i * 1.5f - 2, 6, 0);
            Set(g.AddComponent(type), "anim", g.GetComponent<Animator>(), "values", values, "rupees", rupees, "destroyAudio", Clip("fx_meteor"),
                "yMoveSpeed", 8f);
            // Sideways entries always use MeteorsBehavior, so GetComponent finds them. Even ones
            // move right at 4 and odd ones left at -4.
            if (sideways) Set(g.GetComponent<MeteorsBehavior>(), "movingX", true, "xMoveSpeed", i % 2 == 0 ? 4f : -4f);
        }
    }

    // Background characters that walk between two walls and pause while a monster visits, and props that animate.
    static void Scenery(Transform collector)
    {
        // side takes only -1 and 1, giving WallLeft at x = -4.5 and WallRight at x = 4.5, both at
        // y = -3.5.
        for (int side = -1; side <= 1; side += 2)
        {
            GameObject wall = Go(side < 0 ? "WallLeft" : "WallRight", null, typeof(BoxCollider2D));
            wall.layer = WallLayer;
            wall.transform.localPosition = new Vector3(side * 4.5f, -3.5f, 0);
        }
        // walkers and names are parallel arrays, so index i pairs each type with its object name.
        Type[] walkers = { typeof(DiggerMovement), typeof(DroneMovement), typeof(WalleMovement), typeof(CamionMovement) };
        string[] names = { "Digger", "Drone", "Walle", "Camion" };
        for (int i = 0; i < walkers.Length; i++)
        {
            GameObject g = Art(Go(names[i], collector, typeof(Animator), typeof(AnimationObjectManager)));
            Body(g);
            // The walkers start at x = -3, -1, 1 and 3.
            g.transform.localPosition = new Vector3(i * 2 - 3, -3.5f, 0);
            Set(g.AddComponent(walkers[i]), "moveSpeed", 1f, "moveRight", true, "wallCheck", Go("WallCheck", g.transform).transform,
                "wallCheckRadious", 0.1f, "whatIsWall", (LayerMask)(1 << WallLayer));
            // The wall probe sits 0.15 ahead of the walker's centre.
            g.transform.Find("WallCheck").localPosition = new Vector3(0.15f, 0, 0);
            // Every walker except Walle (index 2) gets changeBase and the animator.
            if (i != 2) Set(g.GetComponent(walkers[i]), "changeBase", 2f, "anim", g.GetComponent<Animator>());
            // Only Drone (index 1) also gets changeBase2.
            if (i == 1) Set(g.GetComponent<DroneMovement>(), "changeBase2", 2f);
        }
        GameObject monkey = Art(Go("Monkey", collector, typeof(Animator), typeof(AnimationObjectManager)));
        monkey.AddComponent<MonkeyMagic>().anim = monkey.GetComponent<Animator>();
        Art(Go("House", null, typeof(Animator), typeof(AnimationManager)));
        GameObject flag = Art(Go("Flag", null, typeof(Animator)));
        Set(flag.AddComponent<AnimStopper>(), "anim", flag.GetComponent<Animator>(), "timer", 3f);
        GameObject cloud = Art(Go("Cloud", null));
        Body(cloud);
        Set(cloud.AddComponent<CloudMovement>(), "speed", 0.3f, "timeToChange", 5f);
        GameObject arrow = Art(Go("Arrow", null));
        Body(arrow);
        Set(arrow.AddComponent<ArrowMovement>(), "speed", 0.5f, "timeToChange", 5f);
    }

    // The comet swarm: meteors to tap for resources, asteroids passing, the way back to the map.
    static void CometSwarn(int stage)
    {
        Persistent.Ensure();
        // Moved back to z = -10, in front of objects at z = 0.
        GameObject cam = Go("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        Transform canvas = Go("Canvas", null).transform;
        Text res = Add<Text>("Resources", canvas);
        GameObject collector = Go("CometCollector", null, typeof(Animator));
        // Mirrors the map's Click setup, with rect taken from the Resources text's transform.
        Set(collector.AddComponent<Click>(), "resurcesDisplay", res, "rect", res.transform, "displayTimer", Add<Text>("TimerText", canvas),
            "multipCostText", Add<Text>("MultiplierCostText", canvas), "multipLevelText", Add<Text>("MultiplierLevelText", canvas),
            "multipRpsText", Add<Text>("MultiplierTimeText", canvas), "redBar", Add<Image>("RedBar", canvas), "Generator", Go("Generator", canvas),
            "anim", collector.GetComponent<Animator>(), "multiplyerTrigger", 20, "multiplyerValue", 3, "idCount", "multiplyerCount",
            "idCount2", "multiplyerBought", "resurcesPerClick", 1m);
        Meteors(Go("MeteorSpawner", null).transform, true);
        GameObject asteroid = Art(Go("Asteroid", null));
        Body(asteroid);
        // Starts off to the left at z = 5 and drifts right at 0.5.
        asteroid.transform.localPosition = new Vector3(-6, 2, 5);
        Set(asteroid.AddComponent<AsteroidBehavior>(), "movingX", true, "xMoveSpeed", 0.5f);
        Button back = Add<Button>("ButtonBackToMap", canvas, typeof(Image));
        PreloadScene p = back.gameObject.AddComponent<PreloadScene>();
        // Stage 1 returns to "Map" and the others to "Map2".."Map4".
        back.onClick.AddListener(() => { p.SetSceneToLoad(stage == 1 ? "Map" : "Map" + stage); p.StartLoading(); p.ActivateScene(); });
        // The meteor value and rupee prefabs made in Meteors become prefabs here.
        Seal();
    }

    // The engine's part for the package: entering ColliderPacco's box sends it OnTriggerEnter2D once.
    class Landing : MonoBehaviour
    {
        /// <summary>
        /// Looked up once, on the first FixedUpdate.
        /// </summary>
        BoxCollider2D box;
        /// <summary>
        /// Set on entry, so OnTriggerEnter2D is sent only once.
        /// </summary>
        bool entered;
        void FixedUpdate()
        {
            // Needs the "ColliderPacco" object that Build makes.
            if (box == null) box = GameObject.Find("ColliderPacco").GetComponent<BoxCollider2D>();
            Vector3 p = transform.position, c = box.transform.position;
            // The test uses the transforms' positions and the box size only. Leaving the box does
            // not reset entered.
            if (!entered && Mathf.Abs(p.x - c.x) <= box.size.x / 2 && Mathf.Abs(p.y - c.y) <= box.size.y / 2)
            {
                entered = true;
                // Sends OnTriggerEnter2D to the package's own object, with ColliderPacco's box as
                // the argument.
                Host.Send(gameObject, "OnTriggerEnter2D", box);
            }
        }
    }
}
