/*
 * Exercises the map scene: tiles unlocked from saved progress, probe trips, moon mining, asteroid
 * mining and comet passages, the map tutorial and monster warnings. Map writes a save straight
 * into PlayerPrefs and relaunches into the map, so every test begins from a known state. The path
 * helpers look up an active root object by name and then a child below it through its transform,
 * which finds children even while they are inactive. Long waits use Host.Run with a coarse step
 * and switch to fine steps only near an edge being checked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    // A save with the map tutorial at this step, these resources and probes 1..probes bought at level 1 (plus any
    // other saved progress), then the next launch opens the map with it.
    static void Map(decimal resources = 0, int probes = 0, int step = 12, Action save = null)
    {
        // The fresh start comes first and save runs after the defaults, so it can override them
        // before the relaunch reads the save.
        Play.Start();
        // Step 12 is where the tutorial ends, as the tutorial test shows.
        PlayerPrefs.SetInt("upgradeUnlockerString", step);
        // For probes = 2 this sets probe1bought, probe2bought, countString1 and countString2 to 1.
        for (int p = 1; p <= probes; p++) { PlayerPrefs.SetInt("probe" + p + "bought", 1); PlayerPrefs.SetFloat("countString" + p, 1); }
        SaveManager.sm.SetSaveResources(resources);
        save?.Invoke();
        Play.Start("Map", Play.Save);
    }

    // Text at a path below an active object: "None1/BoxNotifica/Box Notifica/Text".
    static string At(string path)
    {
        // Splits at the first slash: "None2/BoxNotifica/Box Notifica/Text" gives the root "None2"
        // and the child path "BoxNotifica/Box Notifica/Text"; a path needs at least one slash or
        // Substring throws.
        int i = path.IndexOf('/');
        return Play.Find(path.Substring(0, i)).transform.Find(path.Substring(i + 1)).GetComponent<Text>().text;
    }

    static bool Active(string path)
    {
        int i = path.IndexOf('/');
        // activeSelf is the object's own flag, regardless of whether its parents are active.
        return Play.Find(path.Substring(0, i)).transform.Find(path.Substring(i + 1)).gameObject.activeSelf;
    }

    static string Moon(string text) { return At("Moon/MoonCanvas/" + text); }

    /// <summary>
    /// A tile takes taps only while its Collider2D is enabled.
    /// </summary>
    static bool Tappable(string name) { return Play.Find(name).GetComponent<Collider2D>().enabled; }

    static decimal MapResources { get { return Play.Get<Click>("ResourcesCounter").resurces; } }

    static int Step { get { return PlayerPrefs.GetInt("upgradeUnlockerString"); } }

    // Taps a tile and presses its explore button.
    static void Explore(string tile, string button = "Explore (1)") { Play.Tap(tile); Play.Press(button); }

    [Fact]
    public void MapTilesOpenFromSavedProgressAndAreLocalized()
    {
        // Tile 101 saved at 4 shows None1 barred and untappable; Cellarossa104 shows the
        // asteroid's red cell.
        Map(save: () => { PlayerPrefs.SetInt("101", 4); PlayerPrefs.SetInt("Cellarossa104", 1); });
        Assert.Equal("UNKNOWN AREA. SEND A PROBE TO EXPLORE IT.", At("None2/BoxNotifica/Box Notifica/Text"));
        Assert.Equal("ANCIENT GROUND", At("Moon/MoonCanvas/MoonText"));
        Assert.Null(Play.Find("Asteroid").transform.Find("BoxNotifica/Box Notifica/Text (1)"));
        Assert.False(Tappable("None1"));
        Assert.True(Active("None1/CasellaSbarrata"));
        Assert.True(Active("Asteroid/CellaRossa"));
        Assert.True(Tappable("None2") && Tappable("Moon"));

        Play.Tap("None2");
        // The trip timer starts at ten minutes, the same 600 s the trip test reads from 102time;
        // while the panel is open no other tile takes taps.
        Assert.Equal("00:10:00", At("None2/CanvasInstatiatorNone/TimeCounter"));
        Assert.False(Tappable("None2") || Tappable("Moon"));
        Play.Press("CloseExploreNone2");
        Assert.False(Active("None2/CanvasInstatiatorNone"));
        Assert.True(Tappable("None2") && Tappable("Moon") && !Tappable("None1"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ABoughtProbeExploresATileAndComesBack()
    {
        Map(3000);
        Explore("None2");
        Assert.Equal("NO PROBE AVAILABLE", At("None2/CanvasInstatiatorNone/Explore (1)/Text"));
        // With no probe bought the press does nothing and the tile stays at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("102"));
        Play.Press("CloseExploreNone2");

        Play.Press("RocketButton");
        Play.Press("BuyProbe1");
        // The first probe costs 500: 3000 becomes 2500.
        Assert.Equal(2500m, MapResources);
        Assert.Equal("1", At("BuyProbe1/Level"));
        Assert.True(Active("BuyProbe1/Probe1Icon"));
        Play.Press("RocketButton");

        Explore("None2");
        // Sending the only probe sets tile 102 to 1, so its button shows no probe left again.
        Assert.Equal(1, PlayerPrefs.GetInt("102"));
        Assert.Equal("NO PROBE AVAILABLE", At("None2/CanvasInstatiatorNone/Explore (1)/Text"));
        // The arrival turns the tiles back on, but not under the open rocket menu.
        Play.Press("RocketButton");
        // 605 s covers the 600 s trip; tile 102 reaches 4 on arrival.
        Host.Run(605, 5);
        Assert.Equal(4, PlayerPrefs.GetInt("102"));
        Assert.False(Tappable("None3"));
        Play.Press("RocketButton");
        Assert.True(Tappable("None3"));
        Assert.Equal(0, PlayerPrefs.GetInt("probeLeft"));
        Assert.False(Active("None2/CanvasInstatiatorNone"));
        Assert.Equal("READY", Play.Get<Probe>("Sonda1").getStatus());

        Play.Start("Map", Play.Save);
        Assert.True(Play.Get<Probe>("Sonda1").enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AMoonMinesUntilFullAndThePlanetsAdDoublesIt()
    {
        Map(1500, 1, save: () => PlayerPrefs.SetInt("107", 2));
        Play.Tap("MoonBody");
        Play.Press("StartDrainButton");
        // The two upgrade presses spend all 1,500.
        Play.Press("ButtonUpgrade");
        Play.Press("ButtonUpgrade");
        Assert.Equal(0m, MapResources);
        Assert.Equal("2", Moon("Level"));
        Assert.Equal("3,000", Moon("Capacity"));
        // 450 s fills the moon to its 3,000 capacity and shows the green box.
        Host.Run(450, 5);
        Assert.Equal("3,000", Moon("Mined"));
        Assert.True(Active("Moon/MoonCanvas/GreenBox"));

        Play.Press("BackPlanet");
        Host.Run(0.1f);
        Assert.Equal("Planet", Host.ActiveScene);
        Assert.Equal("YOUR MOONS MINED 3,000 RESOURCES. WATCH A VIDEO TO DOUBLE THEM!", Play.Text("MoonMessageText"));
        Play.Press("MoonMessageVideo");
        // Resources on the planet start at 0 here, so the doubled 3,000 gives 6000 and the mined
        // store is emptied.
        Assert.Equal(6000m, Play.Resources);
        Assert.True(PlayerPrefs.GetFloat("107mined") < 1);
        Assert.Null(GameObject.Find("CollectMoonMessage(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnExploredAsteroidIsMinedInItsOwnScene()
    {
        Map(0, 1);
        Explore("Asteroid", "Explore");
        // 125 s covers the asteroid trip.
        Host.Run(125, 5);
        Play.Tap("AsteroidCard");
        Assert.Equal("100%", Play.Text("ResPercent"));
        Assert.Equal("5,000", Play.Text("ResTotal"));
        Play.Press("ButtonGoAsteroid");
        Host.Step();
        Assert.Equal("Asteroid", Host.ActiveScene);
        // Each tap mines 5: ten taps take 5000 to 4950, and tile 104 is set to 3.
        for (int i = 0; i < 10; i++) Play.Tap("Asteroid");
        Assert.Equal("4950", Play.Text("AsteroidResText"));
        Assert.Equal("50", Play.Text("ResourcesText"));
        Assert.Equal(3, PlayerPrefs.GetInt("104"));
        Play.Press("ButtonBackMap");
        Host.Step();
        Play.Tap("AsteroidCard");
        // 4950 of 5000 shows as 99%.
        Assert.Equal("99%", Play.Text("ResPercent"));

        // The 20th tap opens the multiplier window: the next tap mines double.
        Play.Press("ButtonGoAsteroid");
        Host.Step();
        // From 4950 to 4840 is 110: twenty taps at 5 plus the 21st at 10; the resources text goes
        // on from 50, reaching 160.
        for (int i = 0; i < 21; i++) Play.Tap("Asteroid");
        Assert.Equal("4840", Play.Text("AsteroidResText"));
        Assert.Equal("160", Play.Text("ResourcesText"));
        // Mined out, the asteroid breaks up with one clip per step.
        while (float.Parse(Play.Text("AsteroidResText")) > 0) Play.Tap("Asteroid");
        // The log is cleared first so it holds only the clips played during the break-up.
        Host.AudioLog.Clear();
        Host.Run(1);
        Assert.Equal(new[] { "audioD1", "audioD2", "audioD3", "audioD1", "audioD3", "audioD1" }, Host.AudioLog);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheMapTutorialGoesFromTheRocketMenuThroughTheMoonToItsEnd()
    {
        // A new player: taps, the planet's tutorial buttons, one income item, then the map.
        Play.Start("Planet");
        while (Play.Resources < 1100) Play.Tap("areapianeta_0");
        Play.Press("Foreward");
        Play.Press("Foreward1");
        Play.Press("UpgradeMenuButton");
        Play.Press("BuyItem1");
        Play.Press("CloseUpgradeMenu");
        Play.Press("GoToMap");
        Host.Step();
        Assert.Equal(1, Step);
        // The way back to the planet stays closed until the tutorial ends.
        Assert.False(Tappable("BackPlanet"));

        Play.Press("RocketButton");
        Play.Press("BuyProbe1");
        Assert.Equal(2, Step);
        Assert.True(Active("TutorialMap/closeArrowLeft"));
        Play.Press("RocketButton");
        Assert.Equal(3, Step);
        Assert.True(Active("TutorialMap/moonArrowLeft") && Active("TutorialMap/notifica2"));
        Assert.False(Tappable("None1"));
        Assert.True(Tappable("Moon"));

        Explore("Moon");
        Assert.Equal(4, Step);
        Assert.True(Active("TutorialMap/probeBlock") && !Active("TutorialMap/notifica2"));
        // The 70 s moon trip takes the step from 4 to 6.
        Host.Run(70, 5);
        Assert.Equal(6, Step);
        Assert.True(Active("TutorialMap/notifica3"));

        Play.Press("Foreward2");
        Assert.Equal(7, Step);
        Play.Tap("MoonBody");
        Play.Press("StartDrainButton");
        Assert.Equal(8, Step);
        Host.Run(60, 5);
        Play.Press("ButtonTake");
        Assert.Equal(9, Step);
        Play.Press("CloseMoon");
        Assert.Equal(10, Step);
        Assert.True(Active("TutorialMap/notifica6"));
        Play.Press("CloseNotifica6");
        // Closing the last notice goes from 10 straight to 12, which reopens the way back and
        // None1.
        Assert.Equal(12, Step);
        Assert.True(Tappable("BackPlanet") && Tappable("None1"));

        // Past the tutorial the map warns of a monster.
        for (int i = 0; i < 400 && Play.Find("MessageMonster").transform.childCount == 0; i += 10) Host.Run(10, 2);
        Assert.Equal(1, Play.Find("MessageMonster").transform.childCount);
        Play.Press("BackPlanet");
        Host.Step();
        Assert.Equal("Planet", Host.ActiveScene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheMapWarnsOfAMonsterOnlyWithIncome()
    {
        Map();
        Host.Run(200, 5);
        // With no income no monster is chosen in 200 s.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentMonsterID"));

        // shop2 at 1 gives an income of 1 per second.
        Map(save: () => PlayerPrefs.SetFloat("shop2", 1));
        // The rate shows here and the resources grow by it; the planet's income items, unseen here, take no press.
        decimal start = MapResources;
        Host.Run(3.5f);
        Assert.Equal("1", Play.Text("ResourcePerSecond"));
        // After 3.5 s the resources have grown by 3, one per whole second.
        Assert.Equal(start + 3, MapResources);
        // The planet's buy button is not pressable from the map.
        Assert.False(Host.Press(Play.Get<Button>("BuyItem1")));
        int wait = PlayerPrefs.GetInt("NextSpawnEnemyInTime");
        // The spawn wait falls between 119 and 180 s.
        Assert.InRange(wait, 119, 180);
        Host.Run(wait + 2.5f, 2);
        // After the wait a monster ID from 1 to 6 is set and one warning is shown; pressing it
        // removes it.
        Assert.InRange(PlayerPrefs.GetInt("CurrentMonsterID"), 1, 6);
        Assert.Equal(1, Play.Find("MessageMonster").transform.childCount);
        Play.Press("NotificationMonster(Clone)");
        Assert.Equal(0, Play.Find("MessageMonster").transform.childCount);
        Text rps = Play.Get<Text>("ResourcePerSecond");
        bool red = false, white = false;
        // While the monster is active the rate text switches between red and white, sampled every
        // 0.1 s.
        for (int i = 0; i < 10; i++) { Host.Run(0.1f); red |= rps.color == Color.red; white |= rps.color == Color.white; }
        Assert.True(red && white);
        // After 92 s the monster is gone, the rate is white and a new spawn wait is set.
        Host.Run(92, 2);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentMonsterID"));
        Assert.Equal(Color.white, rps.color);
        Assert.True(PlayerPrefs.GetInt("NextSpawnEnemyInTime") > 0);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ProbeTripTimerStepsAndArrival()
    {
        Map(0, 1);
        Explore("BlackHole", "Explore");
        // The black hole stays at 0 after the press.
        Assert.Equal(0, PlayerPrefs.GetInt("106"));
        Play.Press("CloseExploreBlackHole");

        Explore("None2");
        // Each press shortens the trip: 600, minus 1 is 599, minus 5 is 594, then each video
        // halves it to 297 and 148.5.
        Assert.Equal(600f, PlayerPrefs.GetFloat("102time"), 0);
        Play.Press("SpeedUpNone2");
        Assert.Equal(599f, PlayerPrefs.GetFloat("102time"), 0);
        Play.Press("SpeedUpBetaNone2");
        Assert.Equal(594f, PlayerPrefs.GetFloat("102time"), 0);
        Play.Press("VideoNone2");
        Assert.Equal(297f, PlayerPrefs.GetFloat("102time"), 0);
        Play.Press("VideoNone2");
        Assert.Equal(148.5f, PlayerPrefs.GetFloat("102time"), 0);

        // 148 s in all ends just short of 148.5, so the probe is still out (102 at 1, probeLeft
        // -1); one more second brings it back.
        Host.Run(140, 10);
        Host.Run(8, 0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("102"));
        Assert.Equal(-1, PlayerPrefs.GetInt("probeLeft"));
        Host.Run(1, 0.5f);
        Assert.Equal(4, PlayerPrefs.GetInt("102"));
        Assert.Equal(0, PlayerPrefs.GetInt("probeLeft"));
        Assert.Equal(0, PlayerPrefs.GetInt("probeCheck1"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MoonFillRateCapacityCollectAndDepletion()
    {
        Map(4500, 1, save: () => PlayerPrefs.SetInt("107", 2));
        Play.Tap("MoonBody");
        Play.Press("StartDrainButton");
        Assert.Equal("10%", Moon("Speed"));
        Assert.Equal("1,000", Moon("Capacity"));
        Host.Run(60, 5);
        Assert.Equal("100", Moon("Mined"));
        Host.Run(600, 5);
        Assert.Equal("1,000", Moon("Mined"));
        Assert.Equal("90%", Moon("ResLeft"));
        Play.Press("ButtonTake");
        Assert.Equal(5000m, MapResources);
        Assert.Equal("0", Moon("Mined"));

        Play.Press("ButtonUpgrade");
        Play.Press("ButtonUpgrade");
        Assert.Equal(1000m, MapResources);
        Assert.Equal("6,000", Moon("Capacity"));
        Assert.Equal("20%", Moon("Speed"));
        Assert.Equal("Maxed", Moon("MaxLevel"));
        Play.Press("ButtonUpgrade");
        Assert.Equal(1000m, MapResources);
        Host.Run(310, 5);
        Play.Press("ButtonTake");
        Host.Run(310, 5);
        Play.Press("ButtonTake");
        Assert.InRange(MapResources, 9999, 10001);
        Assert.Equal(4, PlayerPrefs.GetInt("107"));
        Assert.True(Active("Moon/ResExpired"));
        Assert.Null(GameObject.Find("MoonBody"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AsteroidAndCometCountdownEdges()
    {
        Map(0, 1, save: () => { PlayerPrefs.SetInt("104", 2); PlayerPrefs.SetInt("105", 2); });
        Play.Tap("CometCard");
        Host.Run(0.5f);
        // With 105 at 2 the comet is passing now and the loader shows.
        Assert.Equal("PASSING NOW! LEAVES IN", Play.Text("scritta"));
        Assert.True(Active("Comet/CanvasMeteorite1/Loader"));
        Play.Press("CloseComet");
        // After 300 s the passage is over and the next one is about thirty minutes away.
        Host.Run(300, 5);
        Play.Tap("CometCard");
        Assert.Equal("NEXT PASSAGE IN", Play.Text("scritta"));
        Assert.Matches("00:(30:00|29:5.)", Play.Text("CometTimer"));
        Assert.False(Active("Comet/CanvasMeteorite1/Loader"));
        Play.Press("CloseComet");
        // 1800 s later it passes again and 105notify is set.
        Host.Run(1800, 10);
        Play.Tap("CometCard");
        Assert.True(Active("Comet/CanvasMeteorite1/Loader"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("105notify"));
        Play.Press("CloseComet");

        Play.Start("Map", Play.Save);
        Host.Run(1);
        // After the relaunch 104timeElapsed holds the asteroid's remaining seconds, between 1000
        // and 1500.
        float left = PlayerPrefs.GetFloat("104timeElapsed");
        Assert.InRange(left, 1000, 1500);
        // Runs in 10 s steps to about 10 s before the end, then in 0.1 s steps to 0.5 s before, so
        // the card is still there and the red cell still off.
        Host.Run(left - 10, 10);
        Host.Run(PlayerPrefs.GetFloat("104timeElapsed") - 0.5f, 0.1f);
        Play.Find("AsteroidCard");
        Assert.False(Active("Asteroid/CellaRossa"));
        // One more second ends the countdown: the card is destroyed, the red cell shows and
        // Cellarossa104 is saved as 1.
        Host.Run(1);
        Assert.Null(GameObject.Find("AsteroidCard"));
        Assert.True(Active("Asteroid/CellaRossa"));
        Assert.Equal(1, PlayerPrefs.GetInt("Cellarossa104"));
        Assert.Empty(Host.Errors);
    }
}
