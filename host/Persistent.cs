// The objects the game keeps across scenes, built once as the first scene file would hold them.
using UnityEngine;

/// <summary>
/// Builds the objects that survive scene loads. Every scene builder calls Ensure first.
/// </summary>
public static class Persistent
{
    static GameObject Keep(string name)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        // DontDestroyOnLoad keeps the object alive when a new scene is loaded.
        Object.DontDestroyOnLoad(g);
        return g;
    }

    static AudioClip Clip(string name) { return Resources.Load<AudioClip>("Audio/" + name); }

    public static void Ensure()
    {
        // Only GameData is checked, so after the first call nothing here is rebuilt.
        if (GameObject.Find("GameData") != null) return;
        GameObject data = Keep("GameData");
        GameData gd = data.AddComponent<GameData>();
        // Screen bounds of ±2.8 by ±5 world units.
        gd.min = new Vector2(-2.8f, -5);
        gd.max = new Vector2(2.8f, 5);
        // Map n's moon tile gets id n * 100 + 7, so these are the four stages' moon ids.
        gd.galaxyMoonsId = new[] { 107, 207, 307, 407 };
        data.AddComponent<SaveManager>();
        SoundManager s = data.AddComponent<SoundManager>();
        s.clickAudio = Clip("fx_click"); s.buyAudio = Clip("fx_buy"); s.noBuyAudio = Clip("fx_no_buy");
        s.openMenuAudio = Clip("fx_open_menu"); s.closeMenuAudio = Clip("fx_close_menu"); s.coinAudio = Clip("fx_coin");
        s.laserBreakAudio = Clip("fx_laser_break"); s.sonarAudio = Clip("fx_sonar");
        data.AddComponent<UnityAds_CS>();
        data.AddComponent<ItemsShopManager>();
        data.AddComponent<PurchaseManager>();
        Keep("TimeManager").AddComponent<TimeManager>();
        Keep("NotificationCenter").AddComponent<NotificationCenter>();
        Keep("LanguageManager").AddComponent<LanguageManager>();
        Keep("CoinManager").AddComponent<CoinManagerScript>();
        Keep("BoosterManager").AddComponent<BoosterManagerScript>();
        // Sonda1..Sonda3 each get a Probe with number 1..3. The map's buy buttons find them by
        // these names.
        for (int i = 1; i <= 3; i++) Keep("Sonda" + i).AddComponent<Probe>().number = i;
        Keep("AsteroidRes").AddComponent<AsteroidRes>();
        Keep("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
    }
}
