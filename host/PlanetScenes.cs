// Builders for the loading screens, the opening cut scene and the Planet scenes (Planet, Planet2..4), set up as
// their scene files would be: the objects, components, fields and button wiring the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene registered with Host out of plain GameObjects made by Go, which always gives
/// a RectTransform, an optional parent, components and an active state. Register hands Host one
/// builder per scene name, and each builder starts with Scene for the persistent state and a tagged
/// camera. Each builder then creates objects and sets script fields and button listeners directly.
/// Planet makes the resource canvas and its Click first, because the upgrade button, the income
/// items, UIToActive and the tutorial all take that same Click. Objects meant to be spawned go
/// through Prefab, and IncomeItems and Hide are public for use by other builders.
/// </summary>
public static class PlanetScenes
{
    /// <summary>
    /// The twelve McShop item names, in button order; each also becomes a button name and,
    /// upper-cased, the item's currentObjectName, so the names must match what NewShopManager
    /// expects.
    /// </summary>
    static readonly string[] mcItems = { "LunarFries", "StarNuggets", "GalaxyBurger", "GalaxyDouble", "GigaMac", "SpaceGassosa",
        "SpaceCola", "MenuMedium", "MenuLarge", "MilkyShake", "MeteorCream", "McWarp" };

    public static void Register()
    {
        // The lambdas run only when Host loads the scene, so every load builds a fresh camera and
        // a fresh AutoLoadLevel, here with a 3-second timer.
        Host.RegisterScene("LoadingScreen", () => { Scene(); Go("AutoLoadLevel").AddComponent<AutoLoadLevel>().timer = 3; });
        // Reached from the black hole with an odd ResetNumbers: AutoLoadLevel's Start does the stage reset, then
        // AutoLoadLevel2 (the shorter timer) routes to the new stage's map.
        Host.RegisterScene("LoadingScreen2", () =>
        {
            Scene();
            Go("AutoLoadLevel").AddComponent<AutoLoadLevel>().timer = 10;
            // Both loaders sit in the same scene, the first with 10 and the second with 3.
            Go("AutoLoadLevel2").AddComponent<AutoLoadLevel2>().timer = 3;
        });
        Host.RegisterScene("InitialCutScene", CutScene);
        // The scene for n = 1 is plain "Planet" and the others are "Planet2".."Planet4"; s is
        // declared inside the loop body, so each lambda captures its own suffix, and Planet later
        // turns it into the map name ("Map", "Map2", ...).
        for (int n = 1; n <= 4; n++) { string s = n == 1 ? "" : "" + n; Host.RegisterScene("Planet" + s, () => Planet(s)); }
    }

    /// <summary>
    /// Every object gets a RectTransform, which Size relies on when it casts. Children are parented
    /// with worldPositionStays false, so their local values start at zero under the parent. The
    /// object is switched off only after the listed components are added, and any component a
    /// caller adds later lands on an inactive object.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, bool active = true, params Type[] comps)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent.transform, false);
        foreach (Type t in comps) g.AddComponent(t);
        if (!active) g.SetActive(false);
        return g;
    }

    static Text Txt(string name, GameObject parent, bool active = true) { return Go(name, parent, active).AddComponent<Text>(); }

    /// <summary>
    /// Always adds an Image before the Button, and registers the listeners in the order given,
    /// which is the order they fire on a click.
    /// </summary>
    static Button Btn(string name, GameObject parent, params UnityAction[] calls)
    {
        Button b = Go(name, parent, true, typeof(Image)).AddComponent<Button>();
        foreach (UnityAction c in calls) b.onClick.AddListener(c);
        return b;
    }

    // A button that loads a scene through PreloadScene, as the scenes' buttons do.
    static Button Load(string name, GameObject parent, string scene)
    {
        Button b = Btn(name, parent);
        PreloadScene p = b.gameObject.AddComponent<PreloadScene>();
        b.onClick.AddListener(() => { p.SetSceneToLoad(scene); p.StartLoading(); p.ActivateScene(); });
        return b;
    }

    /// <summary>
    /// Clips resolve under the Audio folder, so Clip("fx_buy") asks for "Audio/fx_buy".
    /// </summary>
    static AudioClip Clip(string name) { return Resources.Load<AudioClip>("Audio/" + name); }

    /// <summary>
    /// The cast holds only for objects made by Go or otherwise carrying a RectTransform; any other
    /// object throws InvalidCastException here.
    /// </summary>
    static RectTransform Size(GameObject g, float w, float h) { var r = (RectTransform)g.transform; r.sizeDelta = new Vector2(w, h); return r; }

    static void Scene()
    {
        Persistent.Ensure();
        GameObject cam = Go("Main Camera", null, true, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
    }

    /// <summary>
    /// With a null path the root only becomes a prefab template for a script field; with a path it
    /// is also registered under that path. Callers use the returned object, so components added
    /// afterwards go on whatever Host returns.
    /// </summary>
    static GameObject Prefab(string path, GameObject root) { return path == null ? Host.AsPrefab(root) : Host.RegisterPrefab(path, root); }

    // Opening: the planet's destruction slides by while the lines type, the ship's inside slides and raises the
    // helmet, the blocked image switches objects and fades, then the way to the planet opens.
    static void CutScene()
    {
        Scene();
        GameObject canvas = Go("Canvas");
        Size(canvas, Screen.width, Screen.height);
        // One PreloadScene is shared by the skip button and the end panel's StartGame button, so
        // both go to "Planet" the same way.
        PreloadScene preload = Go("Preload").AddComponent<PreloadScene>();
        UnityAction toPlanet = () => { preload.SetSceneToLoad("Planet"); preload.StartLoading(); preload.ActivateScene(); };
        Btn("SkipCutScene", canvas, toPlanet);
        GameObject end = Go("EndPanel", canvas, false);
        Btn("StartGame", end, toPlanet);

        // The typing sound is registered as an empty clip under its path before the typer is
        // created, so a load of that path finds a clip.
        Host.RegisterAsset("Audio/CutScene1/fx_type", new AudioClip { name = "fx_type" });
        Text text = Txt("CutSceneText", canvas);
        TexCutScenetManager typer = text.gameObject.AddComponent<TexCutScenetManager>();
        typer.text = text;
        // The three arrays are read in parallel, so entry i of each belongs to line i and they
        // must keep the same length (four here): "cut_scene_1" waits 1 second, then fills at 0.05
        // per step.
        typer.fillTexts = new[] { "cut_scene_1", "cut_scene_2", "cut_scene_3", "cut_scene_4" };
        typer.secondToWait = new[] { 1f, 2f, 2f, 2f };
        typer.secondToFill = new[] { 0.05f, 0.05f, 0.05f, 0.05f };

        GameObject blocked = Go("BlockedImage", canvas, false, typeof(Image));
        GameObject helmetText = Go("HelmetText", blocked, false);
        // The ship starts inactive and is switched on by the planet image's start list below.
        GameObject ship = Go("ShipInside", canvas, false, typeof(Image), typeof(Animator));
        Size(ship, 1200, Screen.height);
        // Puts the 1200-wide ship view 150 units past the right edge minus its width; at a screen
        // width of 1920 that is x = 870.
        ship.transform.localPosition = new Vector3(Screen.width - 1200 + 150, 0, 0);
        ship.AddComponent<MovementShipInside>();
        // The blocked image's manager switches on its own object, then shows the helmet text and
        // hides the ship. At the end it hides itself and the cut-scene text and shows the end
        // panel with StartGame. Its three timings are 1, 2 and 3.
        BlockedImageManager b = blocked.AddComponent<BlockedImageManager>();
        b.goToActive = blocked;
        b.objectsToActive = new[] { helmetText };
        b.objectsToDeactive = new[] { ship };
        b.objectsToActiveTime = 1; b.objectsToDeactiveTime = 2; b.objectsToFadeInTime = 3;
        b.fade = true; b.fadeQuantity = 0.1f; b.fadeVelocity = 0.05f;
        b.textToDeactive = text.gameObject;
        b.gameObjectsToDeactiveAtEnd = new[] { blocked };
        b.gameObjectsToActiveAtEnd = new[] { end };

        // The image, 2000 wide, sits inside a 1000-wide frame, and canvasLimit and imageLimit hand
        // the movement script both transforms to compare as it slides at speed 9.
        GameObject frame = Go("PlanetDestrFrame", canvas);
        Size(frame, 1000, Screen.height);
        GameObject image = Go("PlanetDestrImage", frame, true, typeof(Image), typeof(Animator));
        Size(image, 2000, Screen.height);
        // The audio object has no parent, so it is not under the canvas, and its looping clip does
        // not start on awake; the movement script gets the object itself through audioSource.
        GameObject audio = Go("CutSceneAudio", null, true, typeof(PlayAudioClip));
        AudioSource src = audio.AddComponent<AudioSource>();
        src.clip = Clip("mx_cut_scene_1"); src.playOnAwake = false; src.loop = true;
        MovementImagePlanetDestr m = image.AddComponent<MovementImagePlanetDestr>();
        m.speed = 9;
        // Starts the chain: the ship appears at the start. At the end the blocked image appears
        // and the frame is hidden, which hands control to BlockedImageManager above.
        m.gameObjectsToActiveAtStart = new[] { ship };
        m.gameObjectsToActiveAtEnd = new[] { blocked };
        m.gameObjectsToDeactiveAtEnd = new[] { frame };
        m.fade = true; m.fadeQuantity = 0.05f; m.fadeVelocity = 0.05f;
        m.AnimationName = "Explode"; m.animationTime = 2;
        m.canvasLimit = canvas.transform; m.imageLimit = image.transform;
        m.audioSource = audio;
    }

    static void Planet(string n)
    {
        Scene();
        // The three texts are made first because Click, UIToActive and the tutorial all read or
        // display through them.
        GameObject canvas = Go("ResourcesCanvas");
        Text resText = Txt("Resources", canvas);
        Txt("ResourcePerSecond", canvas).text = "0";
        Txt("NumberCoinText", canvas).text = "0";

        // The planet: taps (Click), its upgrades and the tap multiplier.
        GameObject planet = Go("areapianeta_0", null, true, typeof(Animator));
        // The 4 by 4 collider is what receives taps on the planet, and the notification later
        // takes the same collider.
        BoxCollider2D tap = planet.AddComponent<BoxCollider2D>();
        tap.size = new Vector2(4, 4);
        Click click = planet.AddComponent<Click>();
        click.resurcesDisplay = resText;
        click.rect = (RectTransform)resText.transform;
        GameObject mult = Go("MultiplierPanel", canvas);
        click.displayTimer = Txt("MultiplierTimer", mult);
        click.redBar = Go("RedBar", mult).AddComponent<Image>();
        Button buyMult = Btn("BuyMultiplier", mult, click.MultiplerBoost);
        click.multipCostText = Txt("MultiplierCost", buyMult.gameObject);
        click.multipLevelText = Txt("MultiplierLevel", buyMult.gameObject);
        click.multipRpsText = Txt("MultiplierTime", buyMult.gameObject);
        // The multiplier starts at a cost of 100 with a cost factor of 1.5; the trigger is 20 and
        // the value 3.
        click.multiplyerCost = 100; click.costForMultip = 1.5f; click.multiplyerTrigger = 20; click.multiplyerValue = 3;
        click.idCount = "multiplyerCount"; click.idCount2 = "multiplyerBought";
        click.Generator = Go("Generator", planet, false);
        click.anim = planet.GetComponent<Animator>();
        // Each spawn template gets its own DestroyObjectOverTime lifetime: 1 second for the tap
        // effect and the floating value, 2 for the rupee.
        click.prefab = Prefab(null, Go("TapEffect", null, true, typeof(SpriteRenderer)));
        click.prefab.AddComponent<DestroyObjectOverTime>().lifeTime = 1;
        click.Rupee = Prefab(null, Go("Rupee", null, true, typeof(SpriteRenderer)));
        click.Rupee.AddComponent<DestroyObjectOverTime>().lifeTime = 2;
        click.textClickValue = Prefab(null, Go("TextClickValue", null, true, typeof(TextMesh))).GetComponent<TextMesh>();
        click.textClickValue.gameObject.AddComponent<DestroyObjectOverTime>().lifeTime = 1;
        click.tap1 = Clip("fx_tap_1"); click.tap2 = Clip("fx_tap_2"); click.tap3 = Clip("fx_tap_3");
        click.buy = Clip("fx_buy"); click.noBuy = Clip("fx_no_buy"); click.boost = Clip("fx_boost");
        // The planet has two tap paths: the collider on the planet itself, and this child button
        // calling ClickerTouch.
        Btn("PlanetTouch", planet, click.ClickerTouch);

        GameObject upCanvas = Go("UpgradeCanvas", canvas);
        Go("InputBlock", upCanvas);
        Button menuButton = Btn("UpgradeMenuButton", canvas);
        UpGradeMenu menu = menuButton.gameObject.AddComponent<UpGradeMenu>();
        // The open button and the close button below both call OpenAndUnopen, so each one toggles
        // the same menu state.
        menuButton.onClick.AddListener(menu.OpenAndUnopen);
        menu.UpGradeCanvas = upCanvas;
        menu.anim = menuButton.gameObject.AddComponent<Animator>();
        menu.coll = Go("UpgradeMenuCollider", canvas).AddComponent<BoxCollider2D>();
        menu.open = Clip("fx_open_menu"); menu.unopen = Clip("fx_close_menu");
        Btn("CloseUpgradeMenu", upCanvas, menu.OpenAndUnopen);

        // The 17 income buttons are created under the upgrade canvas and share this Click.
        IncomeItems(upCanvas, click);

        // Tap power: doubles the per-tap value.
        Button buyTap = Btn("BuyTapUpgrade", upCanvas);
        UpgradeManager um = buyTap.gameObject.AddComponent<UpgradeManager>();
        buyTap.onClick.AddListener(um.PurchasedUpgrade);
        um.click = click;
        um.resText = Txt("Cost", buyTap.gameObject); um.levelText = Txt("Level", buyTap.gameObject); um.timeUpgrade = Txt("Power", buyTap.gameObject);
        // The tap upgrade starts at a cost of 50 with a multiplier of 3 and a click power of 2.
        um.cost = 50; um.multiplier = 3; um.clickPower = 2; um.itemName = "TapPower"; um.id = "upgradeClick";
        um.anim = buyTap.gameObject.AddComponent<Animator>();
        um.buy = Clip("fx_buy"); um.noBuy = Clip("fx_no_buy");

        // The 2000-resource panel switch, figures hidden by bought items, hints that switch off.
        UIToActive ua = Go("UIToActive").AddComponent<UIToActive>();
        // Both panels start inactive; ActivePanel is a child of uI1, so it can only be pressed
        // once uI1 has been switched on.
        ua.uI1 = Go("UI1", canvas, false); ua.uI2 = Go("UI2", canvas, false); ua.thunderIcon = Go("ThunderIcon", canvas);
        ua.click = click;
        Btn("ActivePanel", ua.uI1, ua.ActivePanel);
        FiguresActivator fa = Go("Figures").AddComponent<FiguresActivator>();
        fa.objToDeactiveteForId = new List<GameObject>();
        // Figure1..Figure13 go into the list in order, so index 0 is Figure1 and index 12 is
        // Figure13.
        for (int i = 1; i <= 13; i++) fa.objToDeactiveteForId.Add(Go("Figure" + i, fa.gameObject));
        Go("AutoOff").AddComponent<AutoOff>().tutnOff = Go("StartHint", canvas);
        GameObject tapHint = Go("TapHint");
        Go("TapHintSprite", tapHint, true, typeof(SpriteRenderer), typeof(AlphaFader));
        Go("TurnOffObject").AddComponent<TurnOffObject>().objectToTurnOff = tapHint;

        Shops(canvas);

        // Planet tutorial, notices and the moon message.
        Tutorial tu = Go("Tutorial").AddComponent<Tutorial>();
        GameObject panel = Go("UnlockPanel", canvas, false);
        // The unlock panel starts hidden; unlockTrigger is 100, and the tutorial's tap area is a
        // separate collider from the planet's.
        tu.click = click; tu.panelToShow = panel; tu.unlockTrigger = 100; tu.tap = Go("TapArea").AddComponent<BoxCollider2D>();
        tu.monkeyUnlock = Go("MonkeyUnlock"); tu.arrow = Go("Arrow1", null, false); tu.arrow2 = Go("Arrow2", null, false);
        tu.blocker = Go("Blocker", null, false); tu.optionBlock = Go("OptionBlock", null, false); tu.monkeyBlocker = Go("MonkeyBlocker", null, false);
        tu.boxToDeactive = Go("MonkeyBox").AddComponent<BoxCollider2D>();
        ForewardBotton fw = Go("TutorialButtons").AddComponent<ForewardBotton>();
        fw.buttonToClose = Btn("Foreward", panel, fw.Foreward).gameObject;
        // On both panels the first texts start visible and the second ones inactive, so Foreward
        // and Foreward1 have texts and arrows to swap.
        fw.text1 = Txt("UnlockText1", panel).gameObject; fw.text2 = Txt("UnlockText2", panel, false).gameObject;
        fw.leftArrow = Go("UnlockArrowLeft", panel); fw.rightArrow = Go("UnlockArrowRight", panel);
        GameObject rocketTut = Go("RocketTutorial", canvas);
        fw.buttonToDeactive = Btn("Foreward1", rocketTut, fw.Foreward1).gameObject;
        fw.leftArrow1 = Go("RocketArrowLeft", rocketTut, false); fw.rightArrow1 = Go("RocketArrowRight", rocketTut, false);
        fw.textToDeactive1 = Txt("RocketText1", rocketTut).gameObject; fw.textToDeactive2 = Txt("RocketText2", rocketTut).gameObject;
        fw.textToActive1 = Txt("RocketText3", rocketTut, false).gameObject; fw.textToActive2 = Txt("RocketText4", rocketTut, false).gameObject;

        Notification no = Go("Notification", canvas).AddComponent<Notification>();
        no.notifier = Go("NotificationPanel", canvas, false);
        no.text = Txt("NotificationText", no.notifier);
        no.coll = tap;
        Btn("NotificationClose", no.notifier, no.Close);
        WarningActivator wa = Go("WarningActivator").AddComponent<WarningActivator>();
        wa.notification = no;
        // One press fires in order: the notification panel is shown, its clicks are switched off,
        // then the warning is switched off. The button itself starts hidden.
        wa.warning = Btn("Warning", canvas, () => no.notifier.SetActive(true), no.DeactivateClicks, wa.deactivateWarning).gameObject;
        wa.warning.SetActive(false);
        // The moon message is registered as a prefab before its text and buttons are added, and
        // the manager is fetched from the returned object so the buttons call the same instance.
        GameObject moonMsg = Prefab("CollectMoonMessage", Go("CollectMoonMessage", null, true, typeof(Image), typeof(UnityAds_CS), typeof(CollectMoonMessageManager)));
        Txt("MoonMessageText", moonMsg);
        CollectMoonMessageManager mm = moonMsg.GetComponent<CollectMoonMessageManager>();
        Btn("MoonMessageVideo", moonMsg, mm.ShowVideo);
        Btn("MoonMessageClose", moonMsg, mm.Close);

        // Exit, debug, and the way to the map.
        Exit ex = Go("Exit").AddComponent<Exit>();
        ex.panelToOpen = Go("ExitPanel", canvas, false);
        Btn("ExitQuit", ex.panelToOpen, ex.Quit);
        Btn("ExitClose", ex.panelToOpen, ex.Close);
        DeletePlayerPrefs del = Go("DeletePlayerPrefs", canvas).AddComponent<DeletePlayerPrefs>();
        del.gameObject.AddComponent<Image>();
        // Built by hand rather than with Btn, so this object gets its Image and Button after
        // DeletePlayerPrefs.
        del.gameObject.AddComponent<Button>().onClick.AddListener(del.DeleteAll);
        GameObject debug = Go("DebugMode", canvas);
        debug.AddComponent<DebugMode>().self = debug;
        // The map button loads the map that matches this planet's suffix, e.g. "Planet3" leads to
        // "Map3".
        Load("GoToMap", canvas, "Map" + n);

        // Runs last, once every object above exists.
        PlanetEncounters.Build();
    }

    // Income upgrades shop2..shop18: each shows a house (level) and up to five helpers. The map holds a copy too.
    public static void IncomeItems(GameObject upCanvas, Click click)
    {
        GameObject houses = Go("Houses"), helpers = Go("Helpers");
        GameObject[] house = new GameObject[17];
        // Only house1 starts active; the other sixteen start hidden.
        for (int i = 0; i < 17; i++) house[i] = Go("house" + (i + 1), houses, i == 0);
        // One shared clouds object, starting inactive, is handed to all 17 items.
        GameObject clouds = Go("Clouds", null, false);
        for (int i = 0; i < 17; i++)
        {
            Button b = Btn("BuyItem" + (i + 1), upCanvas);
            ItemManager it = b.gameObject.AddComponent<ItemManager>();
            b.onClick.AddListener(it.PurchaseItem);
            it.costText = Txt("Cost", b.gameObject); it.levelText = Txt("Level", b.gameObject); it.rpsText = Txt("Rps", b.gameObject);
            it.click = click;
            // Cost grows by 6 and tick value by 5 per item, both in float: item 1 costs 10 and
            // ticks 1, item 2 costs 60 and ticks 5, item 3 costs 360 and ticks 25.
            it.cost = 10 * Mathf.Pow(6, i); it.multiplier = 1.15f; it.tickValue = Mathf.Pow(5, i);
            // Ids are offset by one from the item number, so Item1 uses "shop2" and "shopC2" and
            // Item17 uses "shop18".
            it.itemName = "Item" + (i + 1); it.id = "shop" + (i + 2); it.idC = "shopC" + (i + 2);
            it.haveMultipleCharacters = true;
            // Fields are set by name through reflection, so ItemManager must declare public fields
            // activateGameobject1..5 and house1..17 exactly, or GetField returns null and SetValue
            // throws. Each item gets five helpers of its own, while all items share the same 17
            // houses.
            for (int k = 1; k <= 5; k++) typeof(ItemManager).GetField("activateGameobject" + k).SetValue(it, Go("Helper" + (i + 1) + "_" + k, helpers, false));
            for (int k = 1; k <= 17; k++) typeof(ItemManager).GetField("house" + k).SetValue(it, house[k - 1]);
            it.anim = b.gameObject.AddComponent<Animator>();
            it.level = i + 1;
            // Item i + 1 owns house i + 1, the same object that also sits in that item's house
            // fields.
            it.houseToActivate = house[i];
            it.cloudOn = clouds;
            it.buy = Clip("fx_buy"); it.noBuy = Clip("fx_no_buy");
        }
    }

    // McShop (boosts for coins), the week offer, the alien's shortcut, the bank (coin packs) and their prefabs.
    static void Shops(GameObject canvas)
    {
        GameObject mcButton = Btn("McShopButton", canvas).gameObject;
        ShopButtonManager mc = mcButton.AddComponent<ShopButtonManager>();
        mcButton.AddComponent<Animator>();
        mc.shopName = "McShop";
        // Btn gave no listeners here, so MenuManager is the button's only click action; the bank
        // button below is wired the same way.
        mcButton.GetComponent<Button>().onClick.AddListener(mc.MenuManager);
        GameObject bankButton = Btn("BankShopButton", canvas).gameObject;
        ShopButtonManager bank = bankButton.AddComponent<ShopButtonManager>();
        bankButton.AddComponent<Animator>();
        bank.shopName = "BankShop";
        bankButton.GetComponent<Button>().onClick.AddListener(bank.MenuManager);
        Button alienButton = Btn("AlienButton", canvas);
        AlienButtonManager alien = alienButton.gameObject.AddComponent<AlienButtonManager>();
        alienButton.gameObject.AddComponent<Animator>();
        alienButton.onClick.AddListener(alien.MenuManager);

        GameObject pos1 = Go("BlackImagePosition1", canvas);
        Go("BlackImagePosition2", canvas);
        // The fade image starts fully transparent, and the shop input blocker starts with its
        // collider disabled.
        Go("BlackImageNewShops", pos1, true, typeof(Image)).AddComponent<CanvasGroup>().alpha = 0;
        Go("InputBlockShop", canvas).AddComponent<BoxCollider2D>().enabled = false;
        Go("OfferImage", canvas);
        Go("AnimationNewShops", canvas);
        Go("GemsNewShop", canvas);

        GameObject mcShop = Go("McShop", canvas);
        // Hide leaves the shop object active, so it is not drawn and takes no input, yet lookups
        // of active objects still find it.
        Hide(mcShop.AddComponent<CanvasGroup>());
        Go("AlienImage", mcShop, true, typeof(Image), typeof(Animator));
        Txt("PercentageDiscMcShop", mcShop);
        Btn("McShopClose", mcShop, mc.CloseShop);
        // Runs one extra pass: indexes 0..11 make the twelve item buttons, and index 12 makes
        // "ButtonMcOffer", named "WEEK OFFER", with a 15% discount and RequestWeekOffer instead of
        // RequestConfirm.
        for (int i = 0; i <= mcItems.Length; i++)
        {
            string id = i < mcItems.Length ? mcItems[i] : "ButtonMcOffer";
            Button b = Btn(id, mcShop);
            NewShopManager s = b.gameObject.AddComponent<NewShopManager>();
            s.currentShopName = "McShop";
            s.currentObjectName = i < mcItems.Length ? id.ToUpper() : "WEEK OFFER";
            foreach (string t in new[] { "NameText", "CostText", "DescriptionText" }) Txt(t, b.gameObject);
            if (i < mcItems.Length) b.onClick.AddListener(s.RequestConfirm);
            else { s.percentageDiscount = 15; b.onClick.AddListener(s.RequestWeekOffer); }
        }
        GameObject bankShop = Go("BankShop", canvas);
        Hide(bankShop.AddComponent<CanvasGroup>());
        bankShop.AddComponent<BankShopPopulator>();
        // The innermost call runs first, so the result is Scroll View, then Viewport under it,
        // then Content under that.
        Go("Content", Go("Viewport", Go("Scroll View", bankShop)));
        Btn("BankShopClose", bankShop, bank.CloseShop);

        foreach (string name in new[] { "OfferMcShop", "WeekOffer" })
        {
            // Both offer templates get the same three texts, image and two buttons; WeekOffer also
            // gets a discount text and a second cost text. The buttons get no listeners here.
            GameObject offer = Prefab("NewShopOffer/" + name, Go(name, null, true, typeof(Image)));
            foreach (string t in new[] { "OfferCostText", "NameOfferText", "DescriptionOfferText" }) Txt(t, offer);
            if (name == "WeekOffer") { Txt("PercentageDisc", offer); Txt("OfferCostText2", offer); }
            Go("ImageFoodOffer", offer, true, typeof(Image));
            Btn("ButtonBuy", offer);
            Btn("ButtonClose", offer);
        }
        Prefab("TextResEarn", Go("TextResEarn", null, true, typeof(Text)));
        Prefab("ClockTimeWarp", Go("ClockTimeWarp", null, true, typeof(Image)));
        Prefab("AutoClick", Go("AutoClick", null, true, typeof(SpriteRenderer), typeof(Animator)));
    }

    /// <summary>
    /// Hidden through its alpha, interactability and raycast blocking alone; the object stays
    /// active.
    /// </summary>
    public static void Hide(CanvasGroup g) { g.alpha = 0; g.interactable = false; g.blocksRaycasts = false; }
}
