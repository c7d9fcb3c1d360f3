// Builders for the map scenes (Map, Map2..Map4) and the asteroid scene, set up as their scene files would be.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Registers builders for the four map scenes and the asteroid scene. The static fields are shared
/// between builds: Map sets collector and ads before any tile is built, and the tile and
/// close-button helpers read them. lastMap tells the asteroid scene which map to return to.
/// </summary>
public static class MapScenes
{
    /// <summary>
    /// Starts as "Map", so an asteroid scene built before any map returns to the first map. Map
    /// overwrites it with its own scene name.
    /// </summary>
    static string lastMap = "Map";
    /// <summary>
    /// The PlanetsActivator of the map being built. Tile parents every tile under it and
    /// CloseButton hooks its activate, so both need Map to have set it first.
    /// </summary>
    static PlanetsActivator collector;
    /// <summary>
    /// The scene's UnityAds_CS, created before the first Explore, which hands it to each Exploring.
    /// </summary>
    static UnityAds_CS ads;

    public static void Register()
    {
        // The stage is copied into n so each lambda keeps its own value. A lambda capturing g
        // directly would share the one loop variable and see 5 once the loop ends.
        for (int g = 1; g <= 4; g++)
        {
            int n = g;
            // Stage 1 is named "Map" and the others "Map2".."Map4", matching the names the back
            // buttons load.
            Host.RegisterScene(n == 1 ? "Map" : "Map" + n, () => Map(n));
        }
        Host.RegisterScene("Asteroid", Asteroid);
    }

    static GameObject Go(string name, Transform parent, bool active = true, string tag = null)
    {
        // Every object carries a RectTransform. SetParent with false keeps the new object's local
        // position and scale rather than its world ones.
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        if (tag != null) g.tag = tag;
        // The tag is set while the object is still active. An object asked for inactive is
        // switched off last, after it is parented.
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component { return Go(name, parent, active).AddComponent<T>(); }

    static Text Txt(string name, Transform parent) { return Add<Text>(name, parent); }

    /// <summary>
    /// Listeners are added in the order given, and onClick calls them in that order.
    /// </summary>
    static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        GameObject g = Go(name, parent);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        foreach (UnityAction c in calls) b.onClick.AddListener(c);
        return b;
    }

    // A button with PreloadScene: SetSceneToLoad(scene), StartLoading, ActivateScene.
    static Button Load(string name, Transform parent, string scene, UnityAction before = null)
    {
        Button b = Btn(name, parent);
        PreloadScene p = b.gameObject.AddComponent<PreloadScene>();
        // The optional step is added before the loading listener, so it runs first. The asteroid
        // button uses this to store its id before the scene changes.
        if (before != null) b.onClick.AddListener(before);
        b.onClick.AddListener(() => { p.SetSceneToLoad(scene); p.StartLoading(); p.ActivateScene(); });
        return b;
    }

    // A panel's close button: Close.Closer, then the map's colliders back on.
    static void CloseButton(string name, GameObject canvas)
    {
        Button b = Btn(name, canvas.transform);
        Close c = b.gameObject.AddComponent<Close>();
        c.canvasToClose = canvas;
        // Closer runs first and activate second, so the panel is shut before the map's colliders
        // are switched back on.
        b.onClick.AddListener(c.Closer);
        b.onClick.AddListener(collector.activate);
    }

    // Blank art and sounds for a component's unset Sprite and AudioClip fields.
    static T Art<T>(T c) where T : Component
    {
        // Only public fields typed Sprite or AudioClip that are still null are filled, each from a
        // Resources asset named after the field. For example, a null Sprite field called
        // background loads "background" as a Sprite. Fields already set keep their value.
        foreach (var f in typeof(T).GetFields())
            if ((f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip)) && f.GetValue(c) == null)
                f.SetValue(c, Resources.Load(f.Name, f.FieldType));
        return c;
    }

    /// <summary>
    /// Sets a public field by name through reflection. A name the type lacks makes GetField return
    /// null, and the call then fails.
    /// </summary>
    static void Set(object o, string field, object value) { o.GetType().GetField(field).SetValue(o, value); }

    static void MainCamera()
    {
        // The "MainCamera" tag is what lets Camera.main find this camera.
        GameObject cam = Go("Main Camera", null, true, "MainCamera");
        cam.AddComponent<Camera>();
    }

    static GameObject Tile(string name, int id, List<CircleCollider2D> circles, bool spareText)
    {
        // Tiles whose names start with "None" get the "isEmpty" tag; the rest stay untagged.
        GameObject t = Go(name, collector.transform, true, name.StartsWith("None") ? "isEmpty" : null);
        t.AddComponent<MapInstantiator>().id = "" + id;
        // Each tile's collider is appended in build order, so the list index follows the order Map
        // calls Tile.
        circles.Add(t.AddComponent<CircleCollider2D>());
        circles[circles.Count - 1].enabled = false; // on from saved progress (PlanetsActivator.Start)
        // Builds an inactive "BoxNotifica" holding a "Box Notifica" child, which gets the text
        // slots. Explore later finds it by name.
        Transform box = Go("Box Notifica", Go("BoxNotifica", t.transform, false).transform).transform;
        Txt("Text", box);
        if (spareText) Txt("Text (1)", box);
        return t;
    }

    // The tile's explore panel (opened by tapping the tile) and its Exploring on "Instantiator".
    static Exploring Explore(GameObject tile, string canvasName, string button, float level, float time, GameObject content)
    {
        Transform t = tile.transform;
        // The panel starts inactive; the UIExplorer on the tile opens it when the tile is tapped.
        GameObject canvas = Go(canvasName, t, false);
        tile.AddComponent<UIExplorer>().Activator = canvas;
        // An empty button name means the button is called "Explore", and the explore text then
        // sits on the panel instead of inside the button.
        Button b = Btn(button == "" ? "Explore" : button, canvas.transform);
        Exploring e = Art(Add<Exploring>("Instantiator", t));
        b.onClick.AddListener(e.StartCount);
        e.exploreText = Txt("Text", button == "" ? canvas.transform : b.transform);
        e.buttonPanel = b.image;
        Txt("Distance", canvas.transform);
        e.level = level;
        e.timeToElapse = time;
        // One Text serves as both timeCounter and countdown. Likewise one "Unexplored" object,
        // active at start, serves as both sondaDeActivator and instantiatorOff.
        e.timeCounter = e.countdown = Txt("TimeCounter", canvas.transform);
        e.activator = content;
        e.closeCanvas = canvas;
        e.sondaDeActivator = e.instantiatorOff = Go("Unexplored", t);
        // FindChild looks for the "BoxNotifica" object that Tile made, so Explore needs a tile
        // built by Tile.
        e.box = t.FindChild("BoxNotifica").gameObject;
        e.casellaSbarrata = Go("CasellaSbarrata", t, false);
        e.videoBlock = Go("VideoBlock", canvas.transform);
        e.unityAds = ads;
        // The tile name is appended so each tile's speed-up and video buttons have distinct names.
        Btn("SpeedUp" + tile.name, canvas.transform, e.SpeedUpTime);
        Btn("SpeedUpBeta" + tile.name, canvas.transform, e.SpeedUpTimeBeta);
        Btn("Video" + tile.name, canvas.transform, e.ShowVideo);
        CloseButton("CloseExplore" + tile.name, canvas);
        return e;
    }

    // A tapped body (tag celestialBody) that opens its panel.
    static GameObject Body(string name, GameObject tile, GameObject panel)
    {
        // The body starts inactive and its BoxCollider2D disabled, so it cannot be tapped until
        // something switches it on.
        GameObject b = Go(name, tile.transform, false, "celestialBody");
        b.AddComponent<BoxCollider2D>().enabled = false;
        b.AddComponent<UIExplorer>().Activator = panel;
        return b;
    }

    static void Map(int n)
    {
        // Must come first: AsteroidRes and the Sonda objects found further down exist only once
        // Ensure has made them.
        Persistent.Ensure();
        lastMap = n == 1 ? "Map" : "Map" + n;
        MainCamera();
        ads = Go("UnityAds", null).AddComponent<UnityAds_CS>();
        Transform ui = Go("Canvas", null).transform;

        Click click = Add<Click>("ResourcesCounter", ui);
        click.resurcesDisplay = Txt("ResourcesText", click.transform);
        click.rect = click.resurcesDisplay.GetComponent<RectTransform>();
        // A single Text is given to all four display fields of Click.
        click.displayTimer = click.multipCostText = click.multipLevelText = click.multipRpsText = Txt("MultiplierInfo", click.transform);
        click.redBar = Add<Image>("RedBar", click.transform);
        click.Generator = Go("Generator", click.transform, false);
        click.anim = click.gameObject.AddComponent<Animator>();
        click.resurcesPerClick = 1;
        click.multiplyerTrigger = 20;
        click.multiplyerValue = 2;
        click.idCount = "multiplyerCount";
        click.idCount2 = "multiplyerBought";
        Txt("ResourcePerSecond", ui).text = "0";
        Go("MessageMonster", ui);

        // Created before the first Tile, since Tile parents under collector.
        collector = Go("PlanetsCollector", null).AddComponent<PlanetsActivator>();
        List<CircleCollider2D> circles = new List<CircleCollider2D>();
        // Ids count up from n * 100, and each Tile call takes the next one. On Map2, None1..None3
        // are 201..203, then Asteroid 204, Comet 205, BlackHole 206 and Moon 207. The moon id 207
        // is the one listed in Persistent's galaxyMoonsId.
        int id = n * 100;
        AsteroidRes asteroidRes = GameObject.Find("AsteroidRes").GetComponent<AsteroidRes>();

        foreach (string none in new[] { "None1", "None2", "None3" })
        {
            GameObject t = Tile(none, ++id, circles, false);
            // None1 opens at level 0 after 60 s; None2 and None3 need level 1 and 600 s.
            Explore(t, "CanvasInstatiatorNone", "Explore (1)", none == "None1" ? 0 : 1, none == "None1" ? 60 : 600, Go("Content", t.transform, false));
        }

        // Asteroid: countdown card (AsteroidMap), red cell, the way into the asteroid scene.
        string asteroidId = "" + ++id;
        GameObject at = Tile("Asteroid", id, circles, true);
        GameObject red = Go("CellaRossa", at.transform, false);
        at.AddComponent<CellaRossaAsteroid>().cellaRossa = red;
        Transform ca = Go("CanvasAsteroide", at.transform, false).transform;
        foreach (string s in new[] { "AsteroidText", "scritta", "scritta (1)" }) Txt(s, ca);
        AsteroidMap am = Body("AsteroidCard", at, ca.gameObject).AddComponent<AsteroidMap>();
        am.PlanetRes = 5000;
        am.timeToElapse = 3600;
        am.resources = Txt("ResPercent", ca);
        am.timer = Txt("AsteroidTimer", ca);
        am.resDiplayer = Txt("ResTotal", ca);
        am.loader = Go("Loader", ca, false);
        am.canvasToClose = ca.gameObject;
        am.cellaRossa = red;
        // The button lives under the inactive loader, which AsteroidMap controls. Pressing it
        // stores asteroidId in the kept AsteroidRes before loading, so the asteroid scene knows
        // which asteroid it shows.
        Load("ButtonGoAsteroid", am.loader.transform, "Asteroid", () => asteroidRes.SetID(asteroidId));
        CloseButton("CloseAsteroid", ca.gameObject);
        // The content Explore switches on is the AsteroidCard, so the card only appears once the
        // tile is explored.
        Explore(at, "CanvasInstatiatorAsteroide", "", 0, 120, am.gameObject);

        // Comet: passage countdown (AsteroidLoader), the way into the comet swarm scene while it is open.
        GameObject ct = Tile("Comet", ++id, circles, true);
        Transform cm = Go("CanvasMeteorite1", ct.transform, false).transform;
        AsteroidLoader al = Body("CometCard", ct, cm.gameObject).AddComponent<AsteroidLoader>();
        al.id = "" + id;
        al.timeToElapseWaitFull = 1800;
        al.timeToElapseGoFull = 300;
        al.infos = Txt("CometTimer", cm);
        al.scritta = Txt("scritta", cm);
        Txt("MeteorRainText", cm);
        al.loader = Go("Loader", cm, false);
        al.greenBox = Go("GreenBox", cm, false);
        // Stage 1 loads "CometSwarn" and later stages "CometSwarn2".."CometSwarn4", matching
        // PlanetEncounters.Register.
        Load("ButtonCometSwarn", al.loader.transform, n == 1 ? "CometSwarn" : "CometSwarn" + n);
        CloseButton("CloseComet", cm.gameObject);
        Explore(ct, "CanvasInstatiatorMeteorite1", "Explore (1)", 0, 300, al.gameObject);

        // Black hole: the stage reset.
        GameObject bt = Tile("BlackHole", ++id, circles, false);
        Transform bc = Go("BlackHoleCanvas", bt.transform, false).transform;
        foreach (string s in new[] { "Text", "Text (1)", "BlackHoleText" }) Txt(s, bc);
        Txt("Text", Go("ImagePanel (1)", bc).transform);
        BlackHoleBehavior bh = bc.gameObject.AddComponent<BlackHoleBehavior>();
        bh.cost = 1000000;
        bh.click = click;
        bh.costText = Txt("CostText", bc);
        Btn("ButtonDeleteAndGo", bc, bh.DeleteAndGo);
        CloseButton("CloseBlackHole", bc.gameObject);
        // The black hole needs level 3 and 1800 s; exploring it reveals the body that opens the
        // reset panel.
        Explore(bt, "CanvasInstatiatorNone", "Explore", 3, 1800, Body("BlackHoleBody", bt, bc.gameObject));

        // Moon: mining (MoonBehavior); its id is the galaxy's moon id.
        GameObject mt = Tile("Moon", ++id, circles, false);
        Transform mc = Go("MoonCanvas", mt.transform, false).transform;
        GameObject body = Body("MoonBody", mt, mc.gameObject);
        MoonBehavior m = Art(body.AddComponent<MoonBehavior>());
        m.res = 10000;
        m.resToDrain = 1000;
        m.startCost = 500;
        m.multipValue = 1;
        m.multip = 0.05f;
        m.multRps = new float[] { 1, 1, 1 };
        m.multCapac = new float[] { 1, 3, 2 }; // level 1 (StartDrain) keeps the base capacity, as a reload computes it
        m.multCost = new float[] { 2, 3, 4 };
        m.click = click;
        m.moonCanvas = mc.gameObject;
        foreach (string s in new[] { "MoonText", "Tot", "ResMaxText", "Level Display", "RPM (1)", "Max " }) Txt(s, mc);
        Button take = Btn("ButtonTake", mc, m.AddRes);
        Txt("ResDrainerText (1)", take.transform);
        Button up = Btn("ButtonUpgrade", mc, m.Upgrade);
        Txt("Text", up.transform);
        Txt("CostDisplayer", up.transform);
        m.costDisplay = Txt("Cost", up.transform);
        Button start = Btn("StartDrainButton", mc, m.StartDrain);
        Txt("Start", start.transform);
        Txt("Display Res", start.transform);
        m.initialCostDisplay = Txt("StartCost", start.transform);
        m.startDrainButton = start.gameObject;
        m.deactiveStart = Go("DeactiveStart", mc);
        m.greenBox = Go("GreenBox", mc, false);
        m.addResCanvas = Go("AddResCanvas", mc, false);
        m.offLineText = Go("OffLineText", mc, false);
        m.textToDeactive = Go("TextBeforeCollect", mc);
        m.newText = Go("TextAfterCollect", mc, false);
        m.resExpiredIcon = Go("ResExpired", mt.transform, false);
        m.img = Add<Image>("MoonImage", mc);
        m.fillBar = Add<Image>("FillBar", mc);
        m.resText = Txt("ResLeft", mc);
        m.countText = Txt("Mined", mc);
        m.resMaxDisplay = Txt("ResMax", mc);
        m.levelDisplay = Txt("Level", mc);
        m.rpm = Txt("Speed", mc);
        m.maxRes = Txt("Capacity", mc);
        m.maxLevel = Txt("MaxLevel", mc);
        CloseButton("CloseMoon", mc.gameObject);
        // Explore returns the moon tile's Exploring, which is then flagged isMoon.
        Explore(mt, "CanvasInstatiatorMoon", "Explore (1)", 0, 60, body).isMoon = true;

        // Rocket menu and the way back to the planet.
        Button back = Load("BackPlanet", ui, n == 1 ? "Planet" : "Planet" + n);
        // The back button's collider goes to both the rocket menu and the tutorial, which can
        // switch it.
        CircleCollider2D backPlanet = back.gameObject.AddComponent<CircleCollider2D>();
        UpGradeMenu rocket = Art(Add<UpGradeMenu>("RocketButton", ui));
        rocket.gameObject.AddComponent<Button>().onClick.AddListener(rocket.OpenAndUnopen);
        rocket.anim = rocket.gameObject.AddComponent<Animator>();
        rocket.isRocket = true;
        rocket.UpGradeCanvas = Go("RocketCanvas", ui, false);
        rocket.activator = collector;
        rocket.coll = Add<BoxCollider2D>("RocketCollider", ui);
        rocket.backPlanet = backPlanet;
        rocket.UpGradeCanvas.AddComponent<BlockColliders>();
        // One probe per buy button: its level is the count (countString<n>), each purchase sets probe<n>bought, then
        // the kept probe rereads them.
        for (int p = 1; p <= 3; p++)
        {
            Button b = Btn("BuyProbe" + p, rocket.UpGradeCanvas.transform);
            ItemManager it = Art(b.gameObject.AddComponent<ItemManager>());
            b.onClick.AddListener(it.PurchaseItem);
            // Added after PurchaseItem, so the kept probe rereads its values only after the
            // purchase has stored them. The Sonda objects come from Persistent.Ensure.
            b.onClick.AddListener(GameObject.Find("Sonda" + p).GetComponent<Probe>().updateValues);
            it.costText = Txt("Cost", b.transform); it.levelText = Txt("Level", b.transform); it.rpsText = Txt("Rps", b.transform);
            it.click = click;
            // Costs grow tenfold per probe: 500, 5000 and 50000.
            it.cost = 500 * Mathf.Pow(10, p - 1); it.multiplier = 2;
            it.itemName = "Probe" + p; it.id = "countString" + p; it.idC = "probe" + p + "bought";
            it.activateGameobject1 = Go("Probe" + p + "Icon", b.transform, false);
            it.anim = b.gameObject.AddComponent<Animator>();
        }
        // The planet's income items, so the rate (GameData, MonsterMapManagerScript) is known here too; nothing shows
        // them, so they take no press.
        GameObject income = Go("PlanetIncome", null);
        // Hide is applied to the CanvasGroup before the items are added under it.
        PlanetScenes.Hide(income.AddComponent<CanvasGroup>());
        PlanetScenes.IncomeItems(income, click);

        // Map tutorial: its hints and blockers are plain objects named after its fields.
        TutorialMap tm = Go("TutorialMap", null).AddComponent<TutorialMap>();
        // Every public GameObject field of TutorialMap gets an inactive child with the field's
        // name. The arrows and notices used below exist only after this loop.
        foreach (var f in typeof(TutorialMap).GetFields())
            if (f.FieldType == typeof(GameObject)) f.SetValue(tm, Go(f.Name, tm.transform, false));
        // The seven colliders are, in order, None1, None2, None3, Asteroid, Comet, BlackHole and
        // Moon. They fill circle1..circle7, which is why Tile's call order matters.
        for (int i = 0; i < 7; i++) Set(tm, "circle" + (i + 1), circles[i]);
        tm.backPlanet = backPlanet;
        // The BoxCollider2D added by Body to the moon's body.
        tm.MoonCollider = body.GetComponent<BoxCollider2D>();
        rocket.arrowDeactivator1 = tm.sputnickArrowLeft;
        rocket.arrowDeactivator2 = tm.sputnickArrowLRight;
        // The package explanation (notifica3, step 6) turns the moon's collider on; notifica6 closes with Close.
        ForewardBotton fw = tm.notifica3.AddComponent<ForewardBotton>();
        Transform note = tm.notifica3.transform;
        fw.buttonToDeactive2 = Btn("Foreward2", note, fw.Foreward2).gameObject;
        fw.moonArrowLeft = tm.moonArrowLeft; fw.moonArrowRight = tm.moonArrowRight;
        fw.textToDeactive3 = Go("MoonText1", note); fw.textToDeactive4 = Go("MoonText2", note);
        fw.textToActive3 = Go("MoonText3", note, false);
        fw.moonCollider = tm.MoonCollider;
        CloseButton("CloseNotifica6", tm.notifica6);

        Go("MonsterMapManager", null).AddComponent<MonsterMapManagerScript>().enemiesNumber = 6;
        // Built with no parent and registered as a prefab under the path NotificationMonster
        // scripts load. Its button destroys that copy.
        Button alert = Btn("NotificationMonster", null);
        alert.onClick.AddListener(alert.gameObject.AddComponent<DestroyNotificationMonster>().Destroy);
        Host.RegisterPrefab("NotificationMonster/NotificationMonster", alert.gameObject);
    }

    // The asteroid whose id AsteroidRes holds: tap it (AsteroidClick) to mine it.
    static void Asteroid()
    {
        // Ensure comes first because AsteroidClick may rely on the kept objects, such as
        // AsteroidRes.
        Persistent.Ensure();
        MainCamera();
        Transform ui = Go("Canvas", null).transform;
        GameObject a = Go("Asteroid", null);
        a.AddComponent<SpriteRenderer>();
        a.AddComponent<CircleCollider2D>();
        AsteroidClick c = Art(a.AddComponent<AsteroidClick>());
        c.isAsteroid = true;
        c.multiplyerTrigger = 20;
        c.multiplyerValue = 2;
        c.multiplyTime = 10;
        c.resurcesDisplay = Txt("ResourcesText", ui);
        c.rect = c.resurcesDisplay.GetComponent<RectTransform>();
        c.resT = Txt("AsteroidResText", ui);
        c.timer = Txt("AsteroidTimer", ui);
        c.blockCountDown = Go("BlockCountDown", ui);
        c.countOff = Go("CountOff", ui);
        c.effectsDeActivator = Go("Effects", null);
        // Effect1..Effect8 start inactive under one "Effects" parent, which is also the
        // deactivator.
        for (int i = 1; i <= 8; i++) Set(c, "effectsActivator" + i, Go("Effect" + i, c.effectsDeActivator.transform, false));
        c.prefab = Host.AsPrefab(Go("TapEffect", null));
        c.Rupee = Host.AsPrefab(Go("Rupee", null));
        c.textClickValue = Add<TextMesh>("TextClickValue", null);
        Host.AsPrefab(c.textClickValue.gameObject);
        // Returns to whichever map scene was built last, or "Map" if none was.
        Load("ButtonBackMap", ui, lastMap);
    }
}
