/*
 * Drives the planet scenes through Play and Host, and checks taps, purchases, upgrade menus,
 * coins, the black-hole reset and the tap multiplier through resources, on-screen text, active
 * objects and the audio log. Most tests seed a save through Launch, act on objects by name and
 * step or run the host clock. They then call Play.Start on Play.Save to check what a new launch
 * restores. Every test ends by requiring Host.Errors to be empty.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlanetTests
{
    // A launch with a save holding these resources (and int prefs), straight into the scene.
    static Click Launch(decimal resources, string scene = "Planet", params (string key, int value)[] prefs)
    {
        // A fresh save is booted with no scene, so the resources and prefs below are written
        // before the scene's scripts read them at load.
        Play.Start();
        SaveManager.sm.SetSaveResources(resources);
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        Host.LoadScene(scene);
        Host.Step();
        // Only scenes whose names start with "Planet" give back the Click on areapianeta_0; for
        // "Map" the caller gets null.
        return scene.StartsWith("Planet") ? Play.Get<Click>("areapianeta_0") : null;
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so this is false both for missing and for
    /// deactivated ones.
    /// </summary>
    static bool Active(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// Transform.Find also reaches inactive children, so a Level or Cost label can be read under
    /// its parent even while hidden.
    /// </summary>
    static string Sub(string parent, string child) { return Play.Find(parent).transform.Find(child).GetComponent<Text>().text; }
    /// <summary>
    /// The two steps after the press let a scene change or canvas toggle settle before the next
    /// check.
    /// </summary>
    static void Go(string button) { Play.Press(button); Host.Step(); Host.Step(); }
    /// <summary>
    /// Matches any entry by suffix, so a clip counts if it played at any point in the log.
    /// </summary>
    static bool Played(string clip) { return Host.AudioLog.Exists(c => c.EndsWith(clip)); }

    [Fact]
    public void TappingThePlanetAddsResourcesThatComeBackOnTheNextLaunch()
    {
        Click click = Launch(1998);
        LanguageManager.Instance.currentCulture = new CultureInfo("de-DE");
        for (int i = 0; i < 3; i++) Play.Tap("areapianeta_0");
        // 1998 plus three taps of 1 each gives 2001, shown with a dot separator under de-DE.
        Assert.Equal(2001m, Play.Resources);
        Assert.Equal("2.001", Play.Text("Resources"));
        Assert.Equal("+1", Play.Get<TextMesh>("TextClickValue(Clone)").text);
        Assert.True(Active("TapEffect(Clone)") && Active("Rupee(Clone)"));
        Host.Step();
        Assert.Equal(3m / 2.6m, click.GetCpps());
        Host.Run(0.3f);
        Assert.Equal(3m / 2.6m, click.GetCpps());

        // A raw screen touch in the Began phase is set for the press and cleared after it, and the
        // press adds one more, 2001 to 2002.
        Host.SetTouches(new Touch { position = new Vector2(100, 200), phase = TouchPhase.Began });
        Play.Press("PlanetTouch");
        Host.SetTouches();
        Assert.Equal(2002m, Play.Resources);

        // Relaunching on the same save shows the value was stored; with no culture set, the
        // separator is now a comma.
        Play.Start("Planet", Play.Save);
        Host.Step();
        Assert.Equal(2002m, Play.Resources);
        Assert.Equal("2,002", Play.Text("Resources"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BuyingTheTapMultiplierSpendsItsCostAndNeedsEnoughResources()
    {
        // 99 is one short of the multiplier's price, so nothing is spent; the tap then makes 100,
        // which the purchase spends in full.
        Launch(99);
        Play.Press("BuyMultiplier");
        Assert.Equal(99m, Play.Resources);
        Assert.Equal("0", Play.Text("MultiplierLevel"));
        Assert.True(Played("fx_no_buy"));

        Play.Tap("areapianeta_0");
        Play.Press("BuyMultiplier");
        Assert.Equal(0m, Play.Resources);
        Assert.True(Played("fx_buy") && Active("Generator"));
        // One purchase leaves level 1, a next cost of 150 and a time of 25.
        Assert.Equal(new[] { "1", "150", "25" }, new[] { Play.Text("MultiplierLevel"), Play.Text("MultiplierCost"), Play.Text("MultiplierTime") });
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void IncomeUpgradeAddsHelpersHousesAndIncomeThatComeBack()
    {
        // Item 2 costs 128 - 68 = 60; its next cost, 69, is above the 68 left, so the second press
        // fails.
        Launch(128);
        Play.Press("UpgradeMenuButton");
        Play.Press("BuyItem2");
        Assert.Equal(68m, Play.Resources);
        Assert.True(Active("Helper2_1") && Active("house2") && Active("Clouds") && !Active("house1"));
        Assert.Equal("1", Sub("BuyItem2", "Level"));
        Play.Press("BuyItem2");
        Assert.Equal(68m, Play.Resources);
        Assert.Equal("1", Sub("BuyItem2", "Level"));
        Assert.True(Played("fx_no_buy") && !Active("Helper2_2"));
        // One second at 5 per second takes 68 to 73; after relaunch only that rate is checked,
        // against whatever amount was restored.
        Host.Run(1);
        Assert.Equal(73m, Play.Resources);
        Assert.Equal("5", Play.Text("ResourcePerSecond"));

        Play.Start("Planet", Play.Save);
        Assert.Equal("1", Sub("BuyItem2", "Level"));
        Assert.Equal("69", Sub("BuyItem2", "Cost"));
        Assert.True(Active("Helper2_1"));
        decimal saved = Play.Resources;
        Host.Run(1);
        Assert.Equal(saved + 5, Play.Resources);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TapPowerUpgradeDoublesTheTapValueAndIsRestored()
    {
        // 49 is one short: the tap makes 50, which the upgrade spends; after it a tap pays 2, and
        // again 2 after relaunch.
        Launch(49);
        Play.Press("UpgradeMenuButton");
        Play.Press("BuyTapUpgrade");
        Assert.Equal(49m, Play.Resources);
        Assert.True(Played("fx_no_buy"));
        Play.Tap("areapianeta_0");
        Play.Press("BuyTapUpgrade");
        Assert.Equal(0m, Play.Resources);
        Assert.Equal("150", Sub("BuyTapUpgrade", "Cost"));
        Play.Tap("areapianeta_0");
        Assert.Equal(2m, Play.Resources);

        Play.Start("Planet", Play.Save);
        Play.Tap("areapianeta_0");
        Assert.Equal(4m, Play.Resources);
        Assert.Equal("1", Sub("BuyTapUpgrade", "Level"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UpgradeMenusOpenCloseSwitchPanelsAndHideHints()
    {
        Launch(466560);
        CanvasGroup menu = Play.Get<CanvasGroup>("UpgradeCanvas");
        Play.Press("UpgradeMenuButton");
        Assert.True(menu.alpha == 1 && menu.interactable && Active("InputBlock"));
        Assert.EndsWith("fx_open_menu", Host.AudioLog[^1]);
        Play.Press("CloseUpgradeMenu");
        Assert.True(menu.alpha == 0 && !menu.interactable && !Active("InputBlock"));
        Assert.EndsWith("fx_close_menu", Host.AudioLog[^1]);

        Play.Press("UpgradeMenuButton");
        // ActivePanel is pressed, the clock runs a second, then it is pressed again, which
        // switches UI1 to UI2 and shows ThunderIcon.
        Play.Press("BuyItem7");
        Play.Press("ActivePanel");
        Assert.True(Active("UI1") && !Active("UI2") && !Active("ThunderIcon"));
        Host.Run(1);
        Play.Press("ActivePanel");
        Assert.True(!Active("UI1") && Active("UI2") && Active("ThunderIcon"));
        Assert.Equal(15625m - 2000, Play.Resources);

        // StartHint goes after 9 s and records Deactivate as 1; TapHint is still up at 19 s and
        // gone 3.1 s later.
        Assert.True(Active("StartHint") && Active("TapHint"));
        Host.Run(9);
        Assert.False(Active("StartHint"));
        Assert.Equal(1, PlayerPrefs.GetInt("Deactivate"));
        Host.Run(10);
        Assert.True(Active("TapHint"));
        Host.Run(3.1f);
        Assert.False(Active("TapHint"));

        Play.Start("Planet", Play.Save);
        Assert.True(!Active("Figure1") && Active("Figure2") && Active("UI2") && !Active("UI1"));

        // Launch returns null on Map; the seeded upgradeUnlockerString of 2 becomes 3 after the
        // rocket canvas opens and closes.
        Launch(0, "Map", ("upgradeUnlockerString", 2), ("106", 2));
        Go("RocketButton");
        Assert.True(Active("RocketCanvas"));
        Go("RocketButton");
        Assert.False(Active("RocketCanvas"));
        Assert.Equal(3, PlayerPrefs.GetInt("upgradeUnlockerString"));
        Play.Tap("BlackHoleBody");
        Assert.True(Active("BlackHoleCanvas"));
        Play.Press("CloseBlackHole");
        Assert.False(Active("BlackHoleCanvas"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CoinsAreShownAddedAndSavedAcrossScenes()
    {
        Launch(0);
        LanguageManager.Instance.currentCulture = new CultureInfo("de-DE");
        // 1234 coins show as 1.234 under de-DE before and after a round trip to the map; after
        // relaunch they read 1,234.
        CoinManagerScript.cm.AddSaveShowCoin(1234);
        Assert.Equal("1.234", Play.Text("NumberCoinText"));
        Go("GoToMap");
        Go("BackPlanet");
        Assert.Equal("Planet", Host.ActiveScene);
        Assert.Equal("1.234", Play.Text("NumberCoinText"));

        Play.Start("Planet", Play.Save);
        Assert.Equal("1,234", Play.Text("NumberCoinText"));
        Assert.Equal(1234, CoinManagerScript.cm.GetCoin());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BlackHoleResetsToTheNextStageWhereTapsPayDouble()
    {
        // At 999999 resources the reset button leaves the player on Map with ResetNumbers at 0.
        Launch(999999, "Map", ("106", 2));
        Play.Tap("BlackHoleBody");
        Play.Press("ButtonDeleteAndGo");
        Assert.Equal("Map", Host.ActiveScene);
        Assert.Equal(0, PlayerPrefs.GetInt("ResetNumbers"));

        // At 1000000 the reset passes through LoadingScreen2 to Map2 after 3.1 s and sets
        // ResetNumbers to 2, whose tap factor is 2.
        Launch(1000000, "Map", ("106", 2));
        Play.Tap("BlackHoleBody");
        Play.Press("ButtonDeleteAndGo");
        Assert.Equal("LoadingScreen2", Host.ActiveScene);
        Host.Run(3.1f);
        Assert.Equal("Map2", Host.ActiveScene);
        Assert.Equal(2, PlayerPrefs.GetInt("ResetNumbers"));
        Go("BackPlanet");
        Assert.Equal("Planet2", Host.ActiveScene);
        Play.Tap("areapianeta_0");
        Assert.Equal(2002m, Play.Resources);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ItemAndMultiplierCostsGrowWithLevelAndAreRestored()
    {
        Launch(1000);
        Play.Press("UpgradeMenuButton");
        for (int i = 0; i < 3; i++) Play.Press("BuyItem1");
        // Item 1 costs 10, 11.5, then 13.225, each 1.15 times the last; the fourth, 15.20875, is
        // shown as 15.
        Assert.Equal(1000m - 10m - 11.5m - 13.225m, Play.Resources);
        Assert.Equal("15", Sub("BuyItem1", "Cost"));
        // Two multiplier levels cost 100 and 150, 250 in all; the next shows 225, which is 1.5
        // times 150.
        Play.Press("BuyMultiplier");
        Play.Press("BuyMultiplier");
        Assert.Equal(1000m - 34.725m - 250m, Play.Resources);
        Assert.Equal("225", Play.Text("MultiplierCost"));

        Play.Start("Planet", Play.Save);
        Host.Step();
        Assert.Equal(new[] { "3", "15" }, new[] { Sub("BuyItem1", "Level"), Sub("BuyItem1", "Cost") });
        Assert.Equal(new[] { "2", "225", "30" }, new[] { Play.Text("MultiplierLevel"), Play.Text("MultiplierCost"), Play.Text("MultiplierTime") });
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void IncomePerSecondSumsItemsAndFollowsTheRpsBoost()
    {
        // 81.5 is 10 + 11.5 + 60, the price of two item-1 levels and one item-2 level, so the
        // three purchases leave 0.
        Launch(81.5m);
        Play.Press("UpgradeMenuButton");
        Play.Press("BuyItem1");
        Play.Press("BuyItem1");
        Play.Press("BuyItem2");
        Assert.Equal(0m, Play.Resources);
        Host.Run(1);
        // Those levels give 7 per second, 5 of it from item 2 as in the income test.
        Assert.Equal(7m, Play.Resources);
        Assert.Equal("7", Play.Text("ResourcePerSecond"));
        // boostRps of 2 doubles the rate to 14, so the next second takes 7 to 21.
        Play.Get<GameData>("GameData").boostRps = 2;
        Host.Run(1);
        Assert.Equal(21m, Play.Resources);
        Assert.Equal("14", Play.Text("ResourcePerSecond"));
        // A third item-1 level at 13.225 is affordable from 21 and makes the boosted rate (3 + 5)
        // * 2 = 16.
        Play.Press("BuyItem1");
        Host.Run(1);
        Assert.Equal("16", Play.Text("ResourcePerSecond"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MultiplierStartsEveryTriggerTapsRunsItsTimeThenEnds()
    {
        // The multiplier spends all 100; the red bar then fills by 0.05 per tap, so 7 taps give
        // 0.35.
        Click click = Launch(100);
        Play.Press("BuyMultiplier");
        Image bar = Play.Get<Image>("RedBar");
        for (int i = 0; i < 7; i++) Play.Tap("areapianeta_0");
        Assert.Equal(0.35f, bar.fillAmount, 3);
        // The twentieth tap fills the bar and starts the multiplier, signalled by Glow and the
        // boost sound.
        for (int i = 0; i < 13; i++) Play.Tap("areapianeta_0");
        Assert.Equal(20m, Play.Resources);
        Assert.True(click.anim.GetBool("Glow") && Played("fx_boost"));
        // While it is active a tap pays 3: 20 to 23, and still 23 to 26 after 19.5 s.
        Play.Tap("areapianeta_0");
        Assert.Equal(23m, Play.Resources);
        Host.Run(19.5f);
        Play.Tap("areapianeta_0");
        Assert.Equal(26m, Play.Resources);
        // Half a second more ends it: Glow goes off, a tap pays 1, and the bar restarts at one
        // tap's 0.05.
        Host.Run(0.5f);
        Assert.False(click.anim.GetBool("Glow"));
        Play.Tap("areapianeta_0");
        Assert.Equal(27m, Play.Resources);
        Assert.Equal(0.05f, bar.fillAmount, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ResetFactorMultipliesEveryTap()
    {
        // Each pair maps a ResetNumbers value to the expected tap value, resets / 2 + 1.
        foreach (var (resets, factor) in new[] { (0, 1), (2, 2), (4, 3), (6, 4) })
        {
            Launch(0, "Planet", ("ResetNumbers", resets));
            Play.Tap("areapianeta_0");
            Assert.Equal((decimal)factor, Play.Resources);
            Assert.Equal("+" + factor, Play.Get<TextMesh>("TextClickValue(Clone)").text);
        }
        // The last launch left 6 resets and 4 resources; with boostClick at 10, a tap pays 4 * 10
        // = 40, giving 44.
        Play.Get<Click>("areapianeta_0").boostClick = 10;
        Play.Tap("areapianeta_0");
        Assert.Equal(44m, Play.Resources);
        Assert.Empty(Host.Errors);
    }
}
