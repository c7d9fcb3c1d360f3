/*
 * Drives the loading flow end to end: first launch and cut scene, scene preloading, the exit
 * panel, the timestamp sync, localized texts, saved progress and the stage resets. Each test
 * starts a game with Play.Start, advances time with Host.Run or Host.Step, and checks scenes,
 * PlayerPrefs and texts, most of them ending with no logged errors. Answer captures TimeManager's
 * log around a launch or resume, and Server stands in for the timestamp server with a one-shot
 * loopback HTTP reply.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests
{
    /// <summary>
    /// Current Unix time in whole seconds; the timestamp checks allow two seconds either side for
    /// the time the test itself takes.
    /// </summary>
    static int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

    // Asks (a launch, a resume), then steps frames (with real pauses, the request runs on a thread) until TimeManager
    // logs its choice.
    static string Answer(Action ask)
    {
        // The writer is installed before ask runs, so a choice logged during the call itself is
        // caught too.
        var log = new StringWriter();
        Host.Log = log;
        ask();
        // At most 300 steps with 10 ms sleeps, about three seconds of real time; if neither
        // message appears, the log is returned anyway and the caller's assertion fails on its
        // content.
        for (int i = 0; i < 300 && !Regex.IsMatch(log.ToString(), "ONLINE TIMESTAMP|Using internal"); i++) { Host.Step(); Thread.Sleep(10); }
        Host.Log = null;
        return log.ToString();
    }
    /// <summary>
    /// Broadcasting OnApplicationPause with false simulates the app coming back to the foreground.
    /// </summary>
    static string Resume() { return Answer(() => Host.Broadcast("OnApplicationPause", false)); }

    // A loopback server answering one request with this body; null: a closed port.
    static string Server(string body)
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint after
        // Start.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        // Stopping at once leaves a port nothing listens on, so a connection there is refused.
        if (body == null) l.Stop();
        else Task.Run(async () =>
        {
            using (TcpClient c = await l.AcceptTcpClientAsync())
            {
                NetworkStream s = c.GetStream();
                var r = new StreamReader(s);
                // Skips the request headers up to the blank line (empty) or the end of the stream
                // (null); the request itself is not checked.
                while (!string.IsNullOrEmpty(await r.ReadLineAsync())) { }
                // Content-Length is the UTF-8 byte count, not the character count, so a non-ASCII
                // body would still be framed right.
                await s.WriteAsync(Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body)
                    + "\r\nConnection: close\r\n\r\n" + body));
            }
            // Only one request is answered; a second request would find the port closed, so each
            // resume needs a fresh Server.
            l.Stop();
        });
        return "127.0.0.1:" + port;
    }

    [Fact]
    public void FirstLaunchPlaysTheCutSceneAndPreloadedScenesWaitForActivation()
    {
        // At 2.8 s the loading screen is still up; by 3.1 s the cut scene has replaced it.
        Play.Start();
        Host.Run(2.8f);
        Assert.Equal("LoadingScreen", Host.ActiveScene);
        Host.Run(0.3f);
        Assert.Equal("InitialCutScene", Host.ActiveScene);

        Play.Press("SkipCutScene");
        Assert.Equal("Planet", Host.ActiveScene);
        PreloadScene p = Play.Get<PreloadScene>("GoToMap");
        p.SetSceneToLoad("Map");
        // The preloaded scene stays inactive for a full second of loading, with isDone still
        // false, until ActivateScene is called; one more step then switches to it.
        p.StartLoading();
        Host.Run(1);
        Assert.Equal("Planet", Host.ActiveScene);
        Assert.False(p.async.isDone);
        p.ActivateScene();
        Host.Step();
        Assert.Equal("Map", Host.ActiveScene);

        // The cut scene plays once: the next launch goes straight to the planet.
        Play.Start(null, Play.Save);
        // Relaunching with Play.Save keeps the save, whose cut-scene flag now sends the launch to
        // the planet.
        Host.Run(3.1f);
        Assert.Equal("Planet", Host.ActiveScene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OpeningTypesTheLinesSlidesTheImagesAndOpensTheWayToThePlanet()
    {
        Play.Start("InitialCutScene");
        // The ship is taken from the script's start list before the sequence activates it.
        GameObject ship = Play.Get<MovementImagePlanetDestr>("PlanetDestrImage").gameObjectsToActiveAtStart[0];
        AudioSource music = Play.Get<AudioSource>("CutSceneAudio");
        Assert.True(music.isPlaying);
        Host.Run(1.5f);
        Assert.StartsWith("OUR HOME", Play.Text("CutSceneText"));
        // The typing effect plays its clip as the first line is written out.
        Assert.Contains("fx_type", Host.AudioLog);
        Host.Run(12.5f);
        Assert.True(ship.activeSelf);
        Host.Run(1.5f);
        Assert.Equal("NOW WE MUST BUILD A NEW HOME AMONG THE STARS.", Play.Text("CutSceneText"));
        Host.Run(1.5f);
        Assert.True(ship.GetComponent<Animator>().GetBool("Helmet"));
        Assert.True(Play.Find("HelmetText") != null);
        // After the last ten seconds the music stops, the frame, barrier image and text objects
        // are destroyed and the ship is hidden again.
        Host.Run(10);
        Assert.False(music.isPlaying);
        Assert.Null(GameObject.Find("PlanetDestrFrame"));
        Assert.Null(GameObject.Find("BlockedImage"));
        Assert.Null(GameObject.Find("CutSceneText"));
        Assert.False(ship.activeSelf);
        Play.Press("StartGame");
        Assert.Equal("Planet", Host.ActiveScene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EscapeOpensTheExitPanelAndTheDebugButtonsWipeTheSave()
    {
        Play.Start("Planet");
        Host.Step();
        // The debug panel is not present in this build of the scene.
        Assert.Null(GameObject.Find("DebugMode"));
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Host.ReleaseKey(KeyCode.Escape);
        Play.Find("ExitPanel");
        Play.Press("ExitClose");
        Assert.Null(GameObject.Find("ExitPanel"));
        // Closing the panel must not quit; only the quit button sets Host.Quit.
        Assert.False(Host.Quit);

        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Play.Press("ExitQuit");
        Assert.True(Host.Quit);

        // A tap on the planet writes SaveResources, so the debug button has a key to delete;
        // Host.Press returns whether the press went through.
        Play.Tap("areapianeta_0");
        Assert.True(PlayerPrefs.HasKey("SaveResources"));
        Assert.True(Host.Press(Play.Get<Button>("DeletePlayerPrefs")));
        Assert.False(PlayerPrefs.HasKey("SaveResources"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheLaunchAsksTheTimestampServerAndAResumeSyncsAgain()
    {
        Play.Start("Planet");
        TimeManager tm = TimeManager.Instance;
        Assert.True(tm.usingOnlineTimestamp);
        Assert.InRange(tm.GetTimestamp(), Now - 2, Now + 2);

        // A resume asks the server again and stays online, with the time still close to real time.
        Assert.Contains("ONLINE TIMESTAMP", Resume());
        Assert.True(tm.usingOnlineTimestamp);
        Assert.True(tm.serverIsConnected);
        Assert.InRange(tm.GetTimestamp(), Now - 2, Now + 2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TextsAndNumbersComeInTheCurrentLanguage()
    {
        Play.Start("Planet");
        // The scene is reloaded so the coin text is read from the save; 1234567 shows with comma
        // grouping as "1,234,567".
        SaveManager.sm.SetSaveCoinValue(1234567);
        Host.LoadScene("Planet");
        Host.Step();
        Assert.Equal("1,234,567", Play.Text("NumberCoinText"));
        // Every key the scripts ask for (by name, or a shop row's "base_" and "offer_" ones) has a text; an unknown key
        // comes back as is.
        var keys = new System.Collections.Generic.List<string>();
        // Only McShop rows are checked; a description still showing "BASE_" is a raw key, not a
        // text.
        foreach (NewShopManager row in UnityEngine.Object.FindObjectsOfType<NewShopManager>())
            if (row.currentShopName == "McShop")
            {
                Assert.DoesNotContain("BASE_", row.transform.Find("DescriptionText").GetComponent<Text>().text);
                keys.AddRange(new[] { "base_" + row.name, "offer_" + row.name });
            }
        string src = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(src, "src", "Resources"))) src = Path.GetDirectoryName(src);
        // Picks every literal single-word key passed to GetLocalizedString; keys built at run
        // time, like the shop rows', are added above instead.
        keys.AddRange(Directory.GetFiles(Path.Combine(src, "src"), "*.cs").SelectMany(f => Regex.Matches(File.ReadAllText(f),
            "GetLocalizedString\\s*\\(\\s*\"(\\w+)\"\\s*\\)").Select(m => m.Groups[1].Value)));
        // More than 30 keys shows the scan found the sources at all.
        Assert.True(keys.Count > 30);
        foreach (string k in keys) Assert.NotEqual(k, LanguageManager.Instance.GetLocalizedString(k));
        Assert.Equal("no_such_text", LanguageManager.Instance.GetLocalizedString("no_such_text"));
    }

    [Fact]
    public void WeaponLevelAndDefeatedMonstersComeBackOnTheNextLaunch()
    {
        Play.Start("Planet");
        // The weapon's upgrade level and the defeated count are written now, then read back after
        // the relaunch.
        new BombWeapon().RaiseUpgradedValue(2);
        SaveManager.sm.SetSaveMonstersDefeatedNumberValue(12);

        Play.Start("Planet", Play.Save);
        Host.Step();
        BombWeapon bomb = new BombWeapon();
        bomb.InitWeapon();
        Assert.Equal(2, bomb.GetUpgradedValue());
        bomb.RaiseUpgradedValue(1);
        Assert.Equal(3, bomb.GetUpgradedValue());
        // Levels are stored per weapon name, so another name starts at 0.
        BombWeapon other = new BombWeapon { weaponName = "OtherWeapon" };
        other.InitWeapon();
        Assert.Equal(0, other.GetUpgradedValue());
        Assert.Equal(12, Play.Get<PlayerManager>("PlayerManager").numberMonsterDefeated);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachStageResetWipesTheSaveSeedsItsStageAndKeepsCoinsAndNotices()
    {
        for (int k = 1; k <= 5; k += 2)
        {
            // Integer division maps k = 1, 3, 5 to stages 2, 3, 4: for k = 3, 3 / 2 = 1, so stage
            // "3".
            string stage = "" + (k / 2 + 2);
            Play.Start();
            // Coins, a notice flag, a probe and a shop entry are written so the reset can be
            // checked for what it keeps and what it wipes.
            SaveManager.sm.SetSaveCoinValue(7);
            PlayerPrefs.SetInt("TutorialMonster", 1);
            PlayerPrefs.SetInt("probe1bought", 1);
            PlayerPrefs.SetFloat("countString1", 3);
            PlayerPrefs.SetString("shop2", "5");
            Host.LoadScene("Planet");
            Host.Step();
            Play.Tap("areapianeta_0");
            // The black hole's way out: the next odd stage flag, then the second loading screen.
            PlayerPrefs.SetInt("ResetNumbers", k);
            Host.LoadScene("LoadingScreen2");
            Host.Run(3.1f);
            Assert.Equal("Map" + stage, Host.ActiveScene);
            // The flag moves to the next even value and resources start at 1000 times it: k = 3
            // gives flag 4 and 4000.
            Assert.Equal(k + 1, PlayerPrefs.GetInt("ResetNumbers"));
            Assert.Equal(1000m * (k + 1), SaveManager.sm.GetSaveResources());
            Assert.Equal(7, SaveManager.sm.GetSaveCoinValue());
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialMonster"));
            // The map tutorial is marked done at step 12, and the cut scene and tutorials are
            // marked seen.
            Assert.Equal(12, PlayerPrefs.GetInt("upgradeUnlockerString"));
            foreach (string t in new[] { "InitialCutSceneSeen", "mc_tutorial", "bank_tutorial", "battle_tutorial_fire_1" })
                Assert.Equal(1, PlayerPrefs.GetInt(t));
            Assert.False(PlayerPrefs.HasKey("shop2"));
            // The probe is back to level 0 and disabled.
            Probe probe = Play.Get<Probe>("Sonda1");
            Assert.Equal(0, probe.level);
            Assert.False(probe.enabled);

            // The next launch goes to the stage's planet with the seeded resources and the kept
            // coins.
            Play.Start(null, Play.Save);
            Host.Run(3.1f);
            Assert.Equal("Planet" + stage, Host.ActiveScene);
            Host.Step();
            Assert.Equal(1000m * (k + 1), Play.Resources);
            Assert.Equal("7", Play.Text("NumberCoinText"));
            Assert.Empty(Host.Errors);
        }

        // A flag no stage uses loads nothing.
        PlayerPrefs.SetInt("ResetNumbers", 7);
        Host.LoadScene("LoadingScreen");
        Host.Run(4);
        Assert.Equal("LoadingScreen", Host.ActiveScene);
    }

    [Fact]
    public void AnUnreachableOrInvalidTimestampServerKeepsTheInternalTime()
    {
        // The closed port is passed as the server address for the launch.
        Assert.Contains("Using internal timestamp", Answer(() => Play.Start("Planet", null, Server(null))));
        TimeManager tm = TimeManager.Instance;
        Assert.False(tm.usingOnlineTimestamp);
        Assert.InRange(tm.GetTimestamp(), Now - 2, Now + 2);
        // Neither a non-JSON body nor JSON with a non-empty errors list is accepted; the internal
        // clock is kept and the 1000 in the error body is ignored.
        foreach (string body in new[] { "<html>busy</html>", "{\"errors\":[{\"code\":5,\"description\":\"Try%20later\"}],\"timestamp\":1000}" })
        {
            // Routes the timestamp server's host name to a fresh one-shot local server for this
            // resume.
            Host.HostMap["api.redbitgames.com"] = Server(body);
            Assert.Contains("INTERNAL TIMESTAMP", Resume());
            Assert.False(tm.usingOnlineTimestamp);
            Assert.False(tm.serverIsConnected);
            Assert.InRange(tm.GetTimestamp(), Now - 2, Now + 2);
        }
        // A good answer is taken as it is, so the cases above did fall back.
        Host.HostMap["api.redbitgames.com"] = Server("{\"errors\":[],\"timestamp\":1000}");
        Assert.Contains("ONLINE TIMESTAMP", Resume());
        // The server's 1000 is used as is; the range allows for seconds passing during the check.
        Assert.InRange(tm.GetTimestamp(), 1000, 1002);
        Assert.Empty(Host.Errors);
    }
}
