/*
 * Plays the game's scenes through the Host driver and checks each kind of encounter from first
 * frame to last: meteors, the UFO package offer, monster visits and battles, power-ups and the
 * scenery walkers. Each test starts a fresh game with Launch or Visit, which write PlayerPrefs
 * before the scene loads. It then advances the game with Host.Step and Host.Run and reads results
 * from scene objects, PlayerPrefs, the audio log and the resource total. Gain measures one
 * action's effect on Click.resurces with no frame passing, so a reward can be compared exactly.
 * Each test ends by asserting that Host.Errors is empty.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class EncounterTests
{
    /// <summary>
    /// Now is the game's clock as TimeManager reports it. Clock is the machine's UTC seconds, used
    /// to write saved timestamps before the game is running.
    /// </summary>
    static int Now { get { return TimeManager.Instance.GetTimestamp(); } }
    static int Clock { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }
    static bool Active(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// Matches a logged clip by its ending, so an entry with anything in front of the clip name
    /// still counts.
    /// </summary>
    static bool Played(string clip) { return Host.AudioLog.Exists(c => c.EndsWith(clip)); }
    /// <summary>
    /// Counts each Transform with exactly this name, so several clones of one prefab are counted
    /// one by one.
    /// </summary>
    static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
    static GameObject Monster { get { return GameObject.FindGameObjectWithTag("Monster"); } }
    static GameObject PowerUp { get { return GameObject.FindGameObjectWithTag("PowerUpWin"); } }
    static Click Click { get { return Object.FindObjectOfType<Click>(); } }
    static string Hp { get { return Play.Text("MonsterHealth"); } }

    // A player past the planet tutorial with this income (item 1 pays 1 a second each) and these saved keys, in the scene.
    static Click Launch(string scene, float income, params (string key, int value)[] prefs)
    {
        // The keys are written after Play.Start and before Host.LoadScene, so the scene's objects
        // find them when they start. The one Step lets those starts run before the Click is looked
        // up.
        Play.Start();
        PlayerPrefs.SetFloat("shop2", income);
        // These three keys are set to 1 first. A caller's prefs are applied after them, so passing
        // one of the same keys overrides it, as ("TutorialMonster", 0) does.
        foreach (string k in new[] { "Unlocker", "TutorialMonster", "tutorial_battle_fire_1" }) PlayerPrefs.SetInt(k, 1);
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        Host.LoadScene(scene);
        Host.Step();
        return Click;
    }

    // A saved monster visit (id, seconds left), restored on launch, as after a reload.
    static void Visit(int id, int secondsLeft, params (string, int)[] prefs)
    {
        // SpawnTimeStamp is saved in Clock seconds, so Visit(4, 2) saves now + 2 and the visit has
        // about 2 seconds left when the scene starts. The income is always 10 here.
        Launch("Planet", 10, prefs.Concat(new[] { ("CurrentMonsterID", id), ("SpawnTimeStamp", Clock + secondsLeft) }).ToArray());
    }

    // What an action (a tap or a button, no frame passing) adds to the resources.
    static decimal Gain(Action a) { decimal before = Click.resurces; a(); return Click.resurces - before; }
    static decimal Tap(string name) { return Gain(() => Host.Tap(Play.Find(name))); }
    /// <summary>
    /// The press is asserted as accepted, so a button that refuses it fails the test instead of
    /// reading as a gain of 0.
    /// </summary>
    static decimal Press(string name) { return Gain(() => Assert.True(Host.Press(Play.Get<Button>(name)))); }

    // Waits (coarse frames) until the object shows up.
    static bool WaitFor(Func<bool> seen, float seconds, float dt = 0.1f)
    {
        // t counts frames, not time: it rises by 1 for each frame of dt. So WaitFor(seen, 150)
        // runs at most 150 frames of 0.1 s, about 15 game seconds, and it stops early once seen is
        // true.
        for (float t = 0; t < seconds && !seen(); t++) Host.Run(1, dt);
        return seen();
    }

    static void Touch(TouchPhase phase, int frames = 1)
    {
        // One touch at a fixed point, in the given phase. Each Step reports it again, so
        // Touch(TouchPhase.Stationary, 48) holds it for 48 frames.
        Host.SetTouches(new Touch { phase = phase, position = new Vector2(200, 300) });
        for (int i = 0; i < frames; i++) Host.Step();
    }

    // Resumes the app so TimeManager asks the timestamp server (a real request: frames with real pauses).
    static void Resume()
    {
        // The value is thrown away; only the access to TimeManager.Instance before the broadcast
        // matters.
        _ = Now;
        var log = new System.IO.StringWriter();
        Host.Log = log;
        Host.Broadcast("OnApplicationPause", false);
        // The request finishes in real time, not game time, so each frame is followed by a 10 ms
        // sleep. The loop gives up after 300 frames, about 3 s, or stops once a log line contains
        // " TIMESTAMP".
        for (int i = 0; i < 300 && !log.ToString().Contains(" TIMESTAMP"); i++) { Host.Step(); Thread.Sleep(10); }
        // Resetting the log to null leaves later Debug output with nowhere to go.
        Host.Log = null;
    }

    [Fact]
    public void TappingAFallingMeteorPaysOncePopsUpTheAmountAndRemovesIt()
    {
        Launch("Planet", 0);
        GameObject meteor = Play.Find("Meteor");
        // With no income the meteor pays a flat 120. Its collider is off right after the tap, so
        // it can't be tapped to pay again.
        Assert.Equal(120m, Tap("Meteor"));
        Assert.False(meteor.GetComponent<BoxCollider2D>().enabled);
        // The value popup exists only after the next frame, so it is read after one Step.
        Host.Step();
        Assert.Equal("+120", Play.Get<TextMesh>("MeteorValue(Clone)").text);
        Assert.True(Active("MeteorRupees(Clone)") && Played("fx_meteor"));
        // The meteor is gone within 0.5 s, and its popup after 0.6 s more.
        Host.Run(0.5f);
        Assert.Null(GameObject.Find("Meteor"));
        Host.Run(0.6f);
        Assert.Null(GameObject.Find("MeteorValue(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AUfoDropsAPackageThatOpensAnOfferPaidDirectlyOrByAnAd()
    {
        // NextSpawnEnemyInTime starts at 1000. WaitFor then runs up to 150 frames of 0.1 s waiting
        // for the Ufo clone.
        Launch("Planet", 10, ("NextSpawnEnemyInTime", 1000));
        Assert.True(WaitFor(() => Active("Ufo(Clone)"), 150));
        Host.Run(1);
        // It flies straight in at full speed until it crosses the middle.
        Assert.Equal(2f, Math.Abs(Play.Get<Rigidbody2D>("Ufo(Clone)").velocity.x), 3);
        Host.Tap(Play.Find("Ufo(Clone)"));
        Assert.True(Played("fx_kaching") && Active("AmazinPack(Clone)"));
        Assert.True(WaitFor(() => Active("AmazinCanvas"), 5, 0.02f));
        AmazinCanvas offer = Play.Get<AmazinCanvas>("AmazinCanvas");
        // The offer is rolled at random: it is rolled again until it is the one under test.
        Func<string, bool> roll = key =>
        {
            offer.gameObject.SetActive(true);
            // Up to 50 rolls. The offer text is compared with the upper-cased localized string.
            for (int i = 0; i < 50; i++) { offer.rollVideo(); if (offer.testo.text == LanguageManager.Instance.GetLocalizedString(key).ToUpper()) return true; }
            return false;
        };
        Assert.True(roll("amazin_order_1"));
        // Both sides use n0 in the current culture, so the check holds whatever group separator
        // the culture uses.
        Assert.Equal(600.ToString("n0"), Play.Text("AmazinResText"));
        Assert.Equal(600m, Press("AmazinRewardButton"));
        Assert.False(offer.gameObject.activeSelf);

        // The next packages offer an ad: skipped pays nothing, watched pays the amount (at least 1000) or starts the tap boost.
        Assert.True(roll("amazin_order_2"));
        Assert.Equal(1000.ToString("n0"), Play.Text("AmazinResText"));
        UnityEngine.Advertisements.Advertisement.StandInResult = UnityEngine.Advertisements.ShowResult.Skipped;
        Assert.Equal(0m, Press("AmazinRewardButton"));
        UnityEngine.Advertisements.Advertisement.StandInResult = UnityEngine.Advertisements.ShowResult.Finished;
        Assert.True(roll("amazin_order_2"));
        Assert.Equal(1000m, Press("AmazinRewardButton"));

        Play.Press("BuyMultiplier");
        // After BuyMultiplier a tap on the planet pays 1. The order_3 reward pays nothing
        // directly, but after it and one Step a tap pays 3.
        Assert.Equal(1m, Tap("areapianeta_0"));
        Assert.True(roll("amazin_order_3"));
        Assert.False(Active("AmazinDiamond"));
        Assert.Equal(0m, Press("AmazinRewardButton"));
        Host.Step();
        Assert.Equal(3m, Tap("areapianeta_0"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OnceThereIsIncomeAMonsterVisitsPausesTheCharactersAndIsRestoredAfterAReload()
    {
        Launch("Planet", 0, ("TutorialMonster", 0));
        // Ten taps and two seconds of running bring NextSpawnEnemyInTime to 0 or below. Buying
        // item 1 then sets it to a value from 29 to 50.
        for (int i = 0; i < 10; i++) Play.Tap("areapianeta_0");
        Host.Run(2);
        Assert.True(PlayerPrefs.GetInt("NextSpawnEnemyInTime") <= 0);
        Play.Press("UpgradeMenuButton");
        Play.Press("BuyItem1");
        Assert.InRange(PlayerPrefs.GetInt("NextSpawnEnemyInTime"), 29, 50);
        // Up to 51 frames of 0.1 s.
        Assert.True(WaitFor(() => Monster != null, 51));
        string name = Monster.name;
        Assert.True(Active("TutorialMonster(Clone)"));
        Assert.InRange(PlayerPrefs.GetInt("CurrentMonsterID"), 1, 6);
        // The saved SpawnTimeStamp lies 85 to 90 seconds ahead on the game's clock.
        Assert.InRange(PlayerPrefs.GetInt("SpawnTimeStamp") - Now, 85, 90);
        Assert.Equal(0, Play.Get<Animator>("Digger").speed);
        Assert.Equal(0, Play.Get<Animator>("Monkey").speed);
        Assert.True(Play.Find("Digger").transform.Find("BreakingObject(Clone)") != null);
        Host.Run(1.5f);
        Assert.Equal(0, Play.Get<Animator>("House").speed);
        Assert.True(Played("fx_blue_monster_jump_1") || Played("fx_blue_monster_jump_2") || Played("fx_blue_monster_jump_3"));

        // Restarts with the saved prefs, as a reload. The same monster must come back, but the
        // TutorialMonster clone must not.
        Play.Start("Planet", Play.Save);
        Host.Step();
        Assert.Equal(name, Monster.name);
        Assert.Equal(0, Play.Get<Animator>("Digger").speed);
        Assert.Null(GameObject.Find("TutorialMonster(Clone)"));
        Assert.Empty(Host.Errors);

        // The other visitors' clips: the Alien's spawn sound once, then its cycle's idle sound and shake; the worm's spawn
        // sound; the dragon's wings.
        Visit(2, 60);
        Host.Step();
        Vector3 at = Monster.transform.localPosition;
        bool shook = false;
        // 300 frames. Any change of local position from the first frame counts as a shake.
        for (int i = 0; i < 300; i++) { Host.Step(); shook |= Monster.transform.localPosition != at; }
        Assert.True(shook);
        // Assert.Single with a value passes only if the spawn clip appears exactly once in the
        // log.
        Assert.Single(Host.AudioLog, "fx_alien_spawn_01");
        Assert.True(Played("fx_alien_idle_01") || Played("fx_alien_idle_02"));
        Visit(1, 60);
        Host.Run(1);
        Assert.True(Played("fx_worm_spawn_01"));
        Visit(6, 60);
        Host.Run(1);
        Assert.True(Played("fx_tridley_flap1") || Played("fx_tridley_flap2") || Played("fx_tridley_flap3"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TappingTheMonsterOpensTheBattleAndDefeatingItPaysTheReward()
    {
        Visit(1, 90);
        Host.Run(1);
        // The first tap, one second in, leaves the battle hidden (alpha 0). After 1.5 s more, a
        // second tap and a Step bring it to alpha 1.
        Host.Tap(Monster);
        Assert.Equal(0, Play.Get<CanvasGroup>("BattleScene").alpha);
        Host.Run(1.5f);
        Host.Tap(Monster);
        Host.Step();
        Assert.Equal(1, Play.Get<CanvasGroup>("BattleScene").alpha);
        Assert.Equal(new[] { "Exom", "75/75 hp" }, new[] { Play.Text("MonsterName"), Hp });
        Assert.False(Active("MeteorSpawner") || Active("AmazinUfoBound"));
        Assert.True(Active("WormBattle(Clone)") && Played("mx_battle_2"));
        // The battle button refuses a press at first. After 2.5 s it is interactable.
        Assert.False(Host.Press(Play.Get<Button>("BattleScene")));
        Host.Run(2.5f);
        Assert.True(Play.Get<Button>("BattleScene").interactable);
        // 74 presses at 1 damage each take 75 hp down to 1.
        for (int i = 0; i < 74; i++) Play.Press("BattleScene");
        Assert.Equal("1/75 hp", Hp);
        Assert.Equal("-1", Play.Text("DamageText(Clone)"));
        Assert.True(Active("Shot(Clone)"));
        // Visit sets the income to 10, so the finishing press pays 1000 + 440 × 5 = 3200. That is
        // the same sum the win text shows one frame later.
        Assert.Equal(1000 + 440 * 5, Press("BattleScene"));
        Assert.False(Host.Press(Play.Get<Button>("BattleScene")));
        Host.Step();
        Assert.Equal("+" + 3200d.ToString("n0"), Play.Text("ResourceWinText(Clone)"));
        Assert.Equal(30, Count("Gem(Clone)"));
        Assert.True(Played("fx_monster_explosion_01"));
        Assert.Null(GameObject.Find("CoinBattleWin(Clone)"));
        Assert.Null(Monster);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentMonsterID"));
        // Four seconds later the battle has faded out, and the planet's spawner, collider and
        // digger animation are back.
        Host.Run(4);
        Assert.Equal(0, Play.Get<CanvasGroup>("BattleScene").alpha);
        Assert.True(Active("MeteorSpawner") && Play.Get<BoxCollider2D>("areapianeta_0").enabled);
        Assert.Equal(0, Count("Gem(Clone)") + Count("DamageText(Clone)") + Count("WormBattle(Clone)"));
        Assert.Equal(1, Play.Get<Animator>("Digger").speed);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PowerUpsComeOnlyWithAnOnlineTimestampAndPayCoinsOrAnAdReward()
    {
        // Binds a free loopback port and closes it at once, so connections to it are refused.
        // Handed to Play.Start, this makes the timestamp request fail, and usingOnlineTimestamp
        // stays false.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        string port = "127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Play.Start(null, null, port);
        PlayerPrefs.SetInt("mc_tutorial", 1);
        PlayerPrefs.SetInt("Unlocker", 1);
        Resume();
        Assert.False(TimeManager.Instance.usingOnlineTimestamp);
        Host.LoadScene("Planet2");
        // Without an online timestamp, no PowerUpWin appears within 121 frames of 0.5 s.
        Assert.False(WaitFor(() => GameObject.FindGameObjectWithTag("PowerUpWin") != null, 121, 0.5f));

        // The next launch asks the stand-in server: power-ups come without a pause and resume.
        Play.Start("Planet2", Play.Save);
        Assert.True(WaitFor(() => GameObject.FindGameObjectWithTag("PowerUpWin") != null, 121, 0.5f));
        // Whichever came, the spawner's other kind joins it, so both are tried.
        // A tap reaches a power-up made in this very frame only after its Start, as in Unity.
        Host.Send(Play.Find("EnemySpawner"), PowerUp.name == "Parachute(Clone)" ? "InstantiateCoinMonster" : "InstantiateParachute");
        Host.Tap(Play.Find("MonsterFly(Clone)"));
        // A second tap on the same fly is refused.
        Assert.False(Host.Tap(Play.Find("MonsterFly(Clone)")));
        Host.Step();
        // The coin text and the saved coin value both read 1 after the fly is caught.
        Assert.Equal("1", Play.Text("NumberCoinText"));
        Assert.Equal(1, SaveManager.sm.GetSaveCoinValue());
        Host.Run(10.5f);
        Assert.Null(GameObject.Find("MonsterFly(Clone)"));
        Assert.Null(GameObject.Find("CoinMonster"));

        Play.Tap("Parachute(Clone)");
        Assert.Contains(1500m.ToString("n0"), Play.Text("ParachuteText"));
        Assert.Equal(1500m, Press("ParachuteVideoButton"));
        Host.Step();
        // The parachute reward takes the coin count from 1 to 3. Its message and the power-up are
        // gone one frame later.
        Assert.Equal("3", Play.Text("NumberCoinText"));
        Assert.Null(PowerUp);
        Assert.Null(GameObject.Find("ParachuteMessage(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SceneryWalkersTurnAtTheWallsAndEffectsRemoveThemselves()
    {
        Launch("Planet", 0);
        Transform digger = Play.Find("Digger").transform, camion = Play.Find("Camion").transform;
        Host.Run(1);
        // After one second the truck faces left (negative x scale), is left of x = 3 and has Flip
        // set.
        Assert.True(camion.localScale.x < 0 && camion.position.x < 3);
        Assert.True(Play.Get<Animator>("Camion").GetBool("Flip"));
        Tap("Meteor");
        Host.Step();
        Assert.True(Active("MeteorValue(Clone)"));
        Host.Run(1.1f);
        Assert.False(Active("MeteorValue(Clone)"));
        Host.Run(5);
        Assert.True(Play.Get<Animator>("Digger").GetBool("Dig"));
        Assert.True(Play.Get<Animator>("Flag").GetBool("Stop"));
        float x = digger.position.x;
        Host.Run(1);
        // The digger holds its x position, to 2 decimals, while it digs.
        Assert.Equal(x, digger.position.x, 2);
        Assert.True(Play.Get<Animator>("Camion").GetBool("Eject"));
        Host.Run(2.5f);
        // 2.5 s later it has turned (negative x scale) and moved more than 0.5 to the left.
        Assert.True(digger.localScale.x < 0 && digger.position.x < x - 0.5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MeteorRewardsScaleWithTheSceneAndPayAFlatAmountWithoutIncome()
    {
        // The stages give Planet to Planet4 the multipliers 1 to 4. With income 10, a meteor pays
        // 10 × 120 × (i + 1), for example 3600 on Planet3. With no income, a sideways comet pays
        // 120 × (i + 1).
        string[] stages = { "", "2", "3", "4" };
        for (int i = 0; i < 4; i++)
        {
            Launch("Planet" + stages[i], 10);
            Assert.Equal(10 * 120 * (i + 1), Tap("Meteor"));
            Host.Step();
            // Parsed with NumberStyles.Any because the popup carries a sign and may carry group
            // separators.
            Assert.Equal(10 * 120 * (i + 1), decimal.Parse(Play.Get<TextMesh>("MeteorValue(Clone)").text, System.Globalization.NumberStyles.Any));
            Launch("CometSwarn" + stages[i], 0);
            Assert.Equal(120 * (i + 1), Tap("MeteorSideways" + (i + 1)));
            Host.Step();
            Assert.Equal("+" + 120 * (i + 1), Play.Get<TextMesh>("MeteorValue(Clone)").text);
        }
        Launch("Planet", 10);
        // With income 10 the golden, red and orange meteors pay 3600, 2400 and 1200. With no
        // income only the orange pays, a flat 600.
        Assert.Equal(new[] { 3600m, 2400m, 1200m }, new[] { Tap("MeteorGolden"), Tap("MeteorRed"), Tap("MeteorOrange") });
        Launch("Planet", 0);
        Assert.Equal(new[] { 0m, 0m, 600m }, new[] { Tap("MeteorGolden"), Tap("MeteorRed"), Tap("MeteorOrange") });
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BattleTapsAndTheLaserLowerHealthUntilItOverheatsAndEscapesKeepTheMonster()
    {
        Visit(2, 300, ("ResetNumbers", 3));
        Host.Run(2.1f);
        // Clearing the log leaves only the sounds made after the battle opens.
        Host.AudioLog.Clear();
        Host.Tap(Monster);
        Host.Run(2.5f);
        // The alien's battle picture makes its idle sound as its clip plays.
        Assert.Contains(Host.AudioLog, c => c.StartsWith("fx_alien_idle"));
        Image health = Play.Find("BattleScene").transform.Find("HealthBar/RedBar").GetComponent<Image>(), charge = Play.Get<Image>("WhiteBar");
        Play.Press("BattleScene");
        Assert.Equal("199/200 hp", Hp);
        // 199 / 200 = 0.995, checked to 3 decimals.
        Assert.Equal(199f / 200, health.fillAmount, 3);

        // Holding charges for a second, then fires 40 hp a second until the 1.5 s charge runs dry and overheats.
        Touch(TouchPhase.Began);
        // After Began and 48 stationary frames, the charge is full and no damage has been done
        // yet.
        Touch(TouchPhase.Stationary, 48);
        Assert.Equal("199/200 hp", Hp);
        Assert.Equal(1, charge.fillAmount);
        Touch(TouchPhase.Stationary, 25);
        // 25 frames later the laser has fired: the charge is 0.6 to 0.7 and the hp 177 to 181.
        // After 60 frames more the charge is 0 and the overheat sound has played.
        Assert.InRange(charge.fillAmount, 0.6f, 0.7f);
        Assert.InRange(int.Parse(Hp.Split('/')[0]), 177, 181);
        Touch(TouchPhase.Stationary, 60);
        Assert.Equal(0, charge.fillAmount);
        Assert.True(Played("fx_laser_break"));
        Assert.InRange(int.Parse(Hp.Split('/')[0]), 137, 141);
        Touch(TouchPhase.Ended);
        Host.SetTouches();
        string hp = Hp;
        // While overheated, a press does no damage. Holding for 100 frames does no damage either
        // and refills the charge only to 0.2 to 0.3.
        Play.Press("BattleScene");
        Assert.Equal(hp, Hp);
        Touch(TouchPhase.Began);
        Touch(TouchPhase.Stationary, 100);
        Assert.Equal(hp, Hp);
        Assert.InRange(charge.fillAmount, 0.2f, 0.3f);
        Touch(TouchPhase.Ended);
        Host.SetTouches();
        // Six seconds with no touch refill the charge fully.
        Host.Run(6);
        Assert.Equal(1, charge.fillAmount);
        // Released before firing, the laser stays in its faded release colour.
        Touch(TouchPhase.Began);
        Touch(TouchPhase.Ended);
        Host.SetTouches();
        Host.Run(0.5f);
        // 70 / 255 is about 0.275, checked to 3 decimals.
        Assert.Equal(70 / 255f, Play.Get<Image>("LaserCenter(Clone)").color.a, 3);

        // Escape keeps the monster on the planet; a new battle starts at full health; left alone, it ends 120 s after its
        // fade-in.
        Play.Press("EscapeBattleButton");
        Assert.Equal(0, Play.Get<CanvasGroup>("BattleScene").alpha);
        Assert.True(Active("MeteorSpawner") && Monster.GetComponent<BoxCollider2D>().enabled);
        Host.Tap(Monster);
        Host.Step();
        Assert.Equal("200/200 hp", Hp);
        // 120 s later the battle is still showing. 4.5 s after that it has ended, and the monster
        // is still on the planet.
        Host.Run(120);
        Assert.Equal(1, Play.Get<CanvasGroup>("BattleScene").alpha);
        Host.Run(4.5f);
        Assert.Equal(0, Play.Get<CanvasGroup>("BattleScene").alpha);
        Assert.NotNull(Monster);

        // Reward: (2000 + 600 x income / 2) x (1 + ResetNumbers / 2).
        Host.Tap(Monster);
        Host.Run(2.5f);
        for (int i = 0; i < 199; i++) Play.Press("BattleScene");
        // With income 10 and ResetNumbers 3, the expected factor is 2, so the reward is (2000 +
        // 3000) × 2 = 10000.
        Assert.Equal((2000 + 600 * 5) * 2, Press("BattleScene"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AMonsterEscapesWhenItsTimeIsUpAndCthulhuBringsAndTakesAwayItsSkyAndMusic()
    {
        // Chuchu walks in steps, as its walk cycle lets it, and stays on the screen.
        Visit(5, 60);
        // After one second and three more, Chuchu's x has changed but stays between -3 and 3.
        Host.Run(1);
        float x = Monster.transform.localPosition.x;
        Host.Run(3);
        Assert.NotEqual(x, Monster.transform.localPosition.x);
        Assert.InRange(Monster.transform.localPosition.x, -3f, 3f);

        // Cthulhu with 2 seconds left. After 4 s the visit is over: CurrentMonsterID is 0 and
        // NextSpawnEnemyInTime is 118 to 180. After 5 s more the monster is gone, the music is
        // back at 0.5 and the red sky is transparent.
        Visit(4, 2);
        AudioSource planetMusic = Play.Get<AudioSource>("AudioSourceMainPlanet");
        SpriteRenderer sky = Play.Get<SpriteRenderer>("redBackground");
        Assert.Equal("Cthulhu(Clone)", Monster.name);
        Host.Step();
        Assert.Equal(0, planetMusic.volume);
        Assert.Equal(1, sky.color.a);
        Assert.True(Monster.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, Play.Get<Animator>("Walle").speed);
        Host.Run(4);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentMonsterID"));
        Assert.False(Monster.GetComponent<BoxCollider2D>().enabled);
        Assert.InRange(PlayerPrefs.GetInt("NextSpawnEnemyInTime"), 118, 180);
        Host.Run(5);
        Assert.Null(Monster);
        Assert.Equal(0.5f, planetMusic.volume, 2);
        Assert.Equal(0, sky.color.a);
        Assert.Equal(1, Play.Get<Animator>("Walle").speed);
        Assert.Empty(Host.Errors);
    }
}
