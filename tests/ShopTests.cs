/*
 * Checks the McShop and the BankShop: when each unlocks, their tutorials, coin prices, boosts and
 * how long they last, and store packs bought through StandInStore. It also covers the week offer's
 * discount, the probe notice, the unlock tutorial and the moon message. Launch writes coins,
 * resources and flags into a fresh save and then relaunches on that save, so each scene starts
 * from saved values. Buy and TapGain wrap a purchase and the measuring of one tap's pay. Every
 * test ends by requiring Host.Errors to be empty.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    // A launch on a save an earlier session left with these coins, resources and flags set to 1.
    static void Launch(string scene, long coins, decimal res, params string[] flags)
    {
        // The first start only creates the save; the values are written before the second start,
        // which loads the scene from that same save.
        Play.Start();
        SaveManager.sm.SetSaveCoinValue(coins);
        SaveManager.sm.SetSaveResources(res);
        foreach (string f in flags) PlayerPrefs.SetInt(f, 1);
        Play.Start(scene, Play.Save);
    }

    static float Alpha(string name) { return Play.Get<CanvasGroup>(name).alpha; }

    static decimal TapGain()
    {
        decimal before = Play.Resources;
        // Host.Tap is called with no step after it, so the difference covers only what this tap
        // adds.
        Host.Tap(Play.Find("areapianeta_0"));
        return Play.Resources - before;
    }

    // Opens the McShop, picks the item and confirms it.
    static void Buy(string item)
    {
        Play.Press("McShopButton");
        Play.Press(item);
        Play.Press("ButtonBuy");
    }

    // On stage 1, just below the shop's amount: its button shows the locked panel with the amount; one tap reaches it,
    // and then the button runs the shop's tutorial.
    static void Unlock(string shop, decimal amount, string shown)
    {
        // One below the threshold lets a single tap of 1 reach it; the 1.5 s runs let the scene
        // finish starting before the button press.
        Launch("Planet", 0, amount - 1);
        Host.Run(1.5f);
        Play.Press(shop + "ShopButton");
        Assert.Equal(shown, Play.Find("PanelNewShopDeactive" + shop).transform.Find("CostText").GetComponent<Text>().text);
        Play.Press("ButtonClose");
        Play.Tap("areapianeta_0");
        Host.Run(1.5f);
        Play.Press(shop + "ShopButton");
    }

    [Fact]
    public void McShopOpensAt15000WithATutorialWhoseCoinsBuyATapBoost()
    {
        Unlock("Mc", 15000, "15.000");
        Assert.Equal(0f, Alpha("McShop"));
        Assert.Contains("Welcome to McSpace", Play.Find("TutorialMc").GetComponentInChildren<Text>().text);
        Play.Press("ButtonClose");

        Play.Press("AlienButton");
        Assert.Equal(1f, Alpha("McShop"));
        Play.Press("AlienButton");
        Assert.Equal(0f, Alpha("McShop"));

        // Coins read 50 here though Launch set 0, so the unlock path adds them; GigaMac at 70 is
        // out of reach.
        Play.Press("McShopButton");
        Assert.Equal(1f, Alpha("McShop"));
        Play.Press("GigaMac");
        Assert.Equal("70", Play.Text("OfferCostText"));
        Host.AudioLog.Clear();
        Play.Press("ButtonBuy");
        Assert.Contains("fx_no_buy", string.Join(",", Host.AudioLog));
        Assert.Equal(50, CoinManagerScript.cm.GetCoin());
        Play.Press("ButtonClose");

        // LunarFries at 20 leaves 30 coins, closes the shop and makes a tap pay 10.
        Play.Press("LunarFries");
        Assert.Equal("20", Play.Text("OfferCostText"));
        Play.Press("ButtonBuy");
        Assert.Equal("30", Play.Text("NumberCoinText"));
        Assert.Equal(0f, Alpha("McShop"));
        Assert.Equal(10m, TapGain());

        // Once opened, the shop stays open on a later launch whatever the resources.
        SaveManager.sm.SetSaveResources(0);
        Play.Start("Planet", Play.Save);
        Host.Run(1.5f);
        Play.Press("McShopButton");
        Assert.Equal(1f, Alpha("McShop"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BankShopOpensAt20000AndListsPacksWithStorePricesAndAnUnpaidPurchaseGivesNoCoins()
    {
        Unlock("Bank", 20000, "20.000");
        Assert.Contains("bank", Play.Find("TutorialBank").GetComponentInChildren<Text>().text);
        Play.Press("ButtonClose");
        Assert.Equal(50, CoinManagerScript.cm.GetCoin());

        // Only pack1 gets a price; the fifth pack, which has none, shows "---".
        StandInStore.Prices["it.norbero.tapgalaxy.pack1"] = "0,99 €";
        Play.Press("BankShopButton");
        Assert.Equal(1f, Alpha("BankShop"));
        Assert.Equal(5, Play.Find("Content").transform.childCount);
        Assert.Equal("0,99 €", Play.Find("coin_1").transform.FindChild("CostText").GetComponent<Text>().text);
        Assert.Equal("---", Play.Find("coin_5").transform.FindChild("CostText").GetComponent<Text>().text);

        // Without PayNextPurchase the purchase is unpaid, so coins stay 50 both in memory and in
        // the save.
        Play.Press("coin_1");
        Assert.Equal("0,99 €", Play.Text("OfferCostText"));
        Play.Press("ButtonBuy");
        Assert.Equal(50, CoinManagerScript.cm.GetCoin());
        Assert.Equal(50, SaveManager.sm.GetSaveCoinValue());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ProbeNoticeClosesAndTheUnlockTutorialOpensAtItsThreshold()
    {
        Play.Start();
        // These prefs make the planet open with the Warning; while its notification is open the
        // planet's collider is off.
        PlayerPrefs.SetInt("probeCheck1", 1);
        PlayerPrefs.SetString("probeObject1", "Moon1");
        PlayerPrefs.SetFloat("Moon1time", 1);
        Play.Start("Planet", Play.Save);
        Host.Run(1.5f);
        Play.Press("Warning");
        Assert.Null(GameObject.Find("Warning"));
        Assert.Equal("A PROBE HAS FINISHED ITS TRIP!", Play.Text("NotificationText"));
        Assert.False(Play.Get<BoxCollider2D>("areapianeta_0").enabled);
        Play.Press("NotificationClose");
        Assert.Null(GameObject.Find("NotificationPanel"));
        Assert.True(Play.Get<BoxCollider2D>("areapianeta_0").enabled);

        // The check runs before each tap, so the unlock panel stays hidden for every value under
        // 100.
        while (Play.Resources < 100)
        {
            Assert.Null(GameObject.Find("UnlockPanel"));
            Play.Tap("areapianeta_0");
        }
        Host.Step();
        Assert.NotNull(GameObject.Find("Blocker"));
        Play.Press("Foreward");
        Assert.NotNull(GameObject.Find("UnlockText2"));
        Assert.Null(GameObject.Find("Foreward"));
        Assert.Equal(1, PlayerPrefs.GetInt("Unlock"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachBoostKindWorksUntilItsTimeIsUp()
    {
        // Item 2 gives 5 per second; LunarFries makes a tap pay 10, and SpaceGassosa takes the
        // rate to 250, which is 50 times 5.
        Launch("Planet2", 1000, 1000, "mc_tutorial");
        Play.Press("UpgradeMenuButton");
        Play.Press("BuyItem2");
        Host.Run(1);
        Assert.Equal("5", Play.Text("ResourcePerSecond"));
        Buy("LunarFries");
        Buy("SpaceGassosa");
        Host.Run(1);
        Assert.Equal(10m, TapGain());
        Assert.Equal("250", Play.Text("ResourcePerSecond"));
        Host.Run(31, 0.5f);
        Assert.Equal(1m, TapGain());
        Assert.Equal("5", Play.Text("ResourcePerSecond"));

        // The ranges leave room for timing: 215 to 315 over 3 s while GalaxyBurger runs, then 5 to
        // 15 over 2 s, the 5 per second income alone.
        Buy("GalaxyBurger");
        decimal start = Play.Resources;
        Host.Run(3);
        Assert.InRange(Play.Resources - start, 215m, 315m);
        Host.Run(68, 0.5f);
        start = Play.Resources;
        Host.Run(2);
        Assert.InRange(Play.Resources - start, 5m, 15m);

        Play.Press("McShopButton");
        Play.Press("MilkyShake");
        start = Play.Resources;
        // Pressing through Host with no step isolates MilkyShake's instant gain of 5 * 36000 =
        // 180000.
        Assert.True(Host.Press(Play.Get<Button>("ButtonBuy")));
        Assert.Equal(start + 5 * 36000, Play.Resources);
        Host.Run(3);
        // The floating text formats that gain with "n0" in the current culture.
        Assert.Equal("+" + (5 * 36000).ToString("n0"), Play.Text("TextResEarn(Clone)"));
        // While the earn text is up, the shop button leaves the shop closed; once the text is gone
        // 4 s later, it opens.
        Play.Press("McShopButton");
        Assert.Equal(0f, Alpha("McShop"));
        Host.Run(4);
        Assert.Null(GameObject.Find("TextResEarn(Clone)"));
        Play.Press("McShopButton");
        Assert.Equal(1f, Alpha("McShop"));
        Assert.Equal("720", Play.Text("NumberCoinText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ABoostComesBackAfterTheMapAndTheNextLaunchThenEnds()
    {
        // Boosts bought before the trip to Map2 and back still apply after it.
        Launch("Planet2", 100, 0, "mc_tutorial");
        Buy("LunarFries");
        Buy("GalaxyBurger");
        Play.Press("GoToMap");
        Host.Run(1);
        Assert.Equal("Map2", Host.ActiveScene);
        Play.Press("BackPlanet");
        Host.Run(1);
        Assert.Equal("Planet2", Host.ActiveScene);
        Assert.Equal(10m, TapGain());
        // The auto taps, running at the load, go on on the new planet.
        decimal start = Play.Resources;
        Host.Run(1);
        Assert.InRange(Play.Resources - start, 50m, 120m);
        Assert.Empty(Host.Errors);

        // After relaunch the tap boost is restored; 32 s later it has ended, and its ObscuredPrefs
        // entry reads 0.
        Play.Start("Planet2", Play.Save);
        Assert.Equal(10m, TapGain());
        Host.Run(32, 0.5f);
        Assert.Equal(1m, TapGain());
        Assert.Equal(0, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Active_Boost_boostClickTimePer4"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OnlyAPaidBankPurchaseAddsItsPackOnce()
    {
        Launch("Planet2", 0, 0, "bank_tutorial");
        Play.Press("BankShopButton");
        // The first buy is unpaid and adds nothing; once paid, the pack adds 275, a further press
        // adds none, and the 275 survives relaunch.
        Play.Press("coin_2");
        Play.Press("ButtonBuy");
        Assert.Equal("0", Play.Text("NumberCoinText"));

        StandInStore.PayNextPurchase = true;
        Play.Press("ButtonBuy");
        Assert.Equal("275", Play.Text("NumberCoinText"));
        Play.Press("ButtonBuy");
        Assert.Equal("275", Play.Text("NumberCoinText"));

        Play.Start("Planet2", Play.Save);
        Assert.Equal("275", Play.Text("NumberCoinText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WeekOfferNeedsCoinsThenSellsAtItsDiscount()
    {
        // With 10 coins the offer shows OfferNoMcVideo, and closing it leaves the shop
        // interactable.
        Launch("Planet2", 10, 0, "mc_tutorial");
        Play.Press("McShopButton");
        Play.Press("ButtonMcOffer");
        Assert.NotNull(GameObject.Find("OfferNoMcVideo"));
        Play.Press("ButtonClose");
        Assert.True(Play.Get<CanvasGroup>("McShop").interactable);

        Launch("Planet2", 50, 0, "mc_tutorial");
        Play.Press("McShopButton");
        Play.Press("ButtonMcOffer");
        Play.Press("ButtonWatch");
        Assert.Equal("-15%", Play.Text("PercentageDisc"));
        // The discount is floored: a price of 47 gives 47 - floor(7.05) = 40, leaving 10 coins of
        // 50.
        int price = int.Parse(Play.Text("OfferCostText")), cost = int.Parse(Play.Text("OfferCostText2"));
        Assert.Equal(price - (int)System.Math.Floor(price * 0.15), cost);
        Play.Press("ButtonBuy");
        Assert.Equal((50 - cost).ToString(), Play.Text("NumberCoinText"));
        Assert.Single(BoosterManagerScript.bm.boosterActived);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TutorialPanelWaitsForTheThresholdAndTheArrowsReturnNextLaunch()
    {
        // At 99 resources the panel stays closed; one tap reaching 100 opens it and turns off
        // TapArea's collider.
        Launch("Planet", 0, 99);
        Host.Run(0.5f);
        Assert.Null(GameObject.Find("UnlockPanel"));
        Assert.True(Play.Get<BoxCollider2D>("areapianeta_0").enabled);
        Play.Tap("areapianeta_0");
        Host.Step();
        Assert.NotNull(GameObject.Find("UnlockPanel"));
        Assert.NotNull(GameObject.Find("OptionBlock"));
        Assert.False(Play.Get<BoxCollider2D>("TapArea").enabled);
        Play.Press("Foreward");
        Host.Step();
        Assert.NotNull(GameObject.Find("Arrow2"));
        Assert.False(Play.Get<BoxCollider2D>("MonkeyBox").enabled);

        // On relaunch Arrow1 is shown, with neither MonkeyUnlock nor Blocker up.
        Play.Start("Planet", Play.Save);
        Host.Step();
        Assert.NotNull(GameObject.Find("Arrow1"));
        Assert.Null(GameObject.Find("MonkeyUnlock"));
        Assert.Null(GameObject.Find("Blocker"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MoonMessageShowsOnlyWhenUnspentMinedResourcesPassTwoThousand()
    {
        Play.Start();
        // 1399.6 + 600.4 is exactly 2000, which does not pass the threshold.
        PlayerPrefs.SetFloat("107mined", 1399.6f);
        PlayerPrefs.SetFloat("207mined", 600.4f);
        Play.Start("Planet", Play.Save);
        Assert.Null(GameObject.Find("CollectMoonMessage(Clone)"));

        // The added 1000 is not counted while the "307" pref is 4; at 3 it counts, the total
        // reaches 3000 and the message appears.
        PlayerPrefs.SetFloat("307mined", 1000);
        PlayerPrefs.SetInt("307", 4);
        Play.Start("Planet", Play.Save);
        Assert.Null(GameObject.Find("CollectMoonMessage(Clone)"));

        PlayerPrefs.SetInt("307", 3);
        Play.Start("Planet", Play.Save);
        Assert.NotNull(GameObject.Find("CollectMoonMessage(Clone)"));
        Assert.Empty(Host.Errors);
    }
}
