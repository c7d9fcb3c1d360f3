using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Shared game state on the "GameData" object, kept across scenes. On planet and map levels it adds
/// the resource rate to the scene's resources once per second and unlocks the shops.
/// </summary>
public class GameData : MonoBehaviour {

    public bool godMode;
    public bool unlimitedResources;
    public bool mcActive;
    public bool bankActive;
    public bool shipVelocized;
    public bool MoonResourcesX2View;
    // Area of the planet where auto taps land and coin monsters move.
    public Vector2 min;
    public Vector2 max;
    public int boostRps = 1;
    public int[] galaxyMoonsId = new int[0];

    private decimal cachedRps;
    private bool cached;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnLevelLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnLevelLoaded;
    }

    // The per-second income restarts one second after each planet or map load, once the
    // ItemManagers have read their counts.
    void OnLevelLoaded(Scene scene, LoadSceneMode mode)
    {
        invalidateCachedValues();
        CancelInvoke("AddResourcesPerSecond");
        if (levelIsPlanet(scene.name) || levelIsMap(scene.name))
            InvokeRepeating("AddResourcesPerSecond", 1, 1);
    }

    // The scene's Click holds its resources: the planet's on a planet, the counter's on a map.
    void AddResourcesPerSecond()
    {
        Click click = FindObjectOfType<Click>();
        GameObject rpsText = GameObject.Find("ResourcePerSecond");
        if (click == null || rpsText == null)
            return;
        decimal rps = getCurrentRPS();
        click.resurces += rps;
        rpsText.GetComponent<Text>().text = rps.ToString("n0", LanguageManager.Instance.currentCulture);
        // The shops unlock at the amounts their locked panels show; a shop the player opened stays unlocked.
        if (click.resurces >= 15000 || PlayerPrefs.GetInt("mc_tutorial") == 1)
            mcActive = true;
        if (click.resurces >= 20000 || PlayerPrefs.GetInt("bank_tutorial") == 1)
            bankActive = true;
    }

    public decimal directGetCurrentRPSWithoutBoost()
    {
        decimal rps = 0;
        foreach (ItemManager item in FindObjectsOfType<ItemManager>())
            rps += (decimal)item.tickValue * (decimal)item.count;
        return rps;
    }

    public decimal directGetCurrentRPS()
    {
        return directGetCurrentRPSWithoutBoost() * boostRps;
    }

    // The sum is cached; the boost is applied on every call so boosts take effect at once.
    public decimal getCurrentRPS()
    {
        if (!cached)
        {
            cachedRps = directGetCurrentRPSWithoutBoost();
            cached = true;
        }
        return cachedRps * boostRps;
    }

    public void invalidateCachedValues()
    {
        cached = false;
    }

    public bool levelIsPlanet(string name)
    {
        return name == "Planet" || name == "Planet2" || name == "Planet3" || name == "Planet4";
    }

    public bool levelIsMap(string name)
    {
        return name == "Map" || name == "Map2" || name == "Map3" || name == "Map4";
    }

    public int getTimeStamp()
    {
        return TimeManager.Instance.GetTimestamp();
    }

    public int[] getGalaxyMoonsId()
    {
        return galaxyMoonsId;
    }

    public void MakeColorRpsText(Color color)
    {
        GameObject rpsText = GameObject.Find("ResourcePerSecond");
        if (rpsText)
            rpsText.GetComponent<Text>().color = color;
    }

    public void MakeColorResourcesText(Color color)
    {
        GameObject planet = GameObject.Find("areapianeta_0");
        if (planet)
            planet.GetComponent<Click>().resurcesDisplay.color = color;
    }

    // Lowers the alpha by step every wait seconds down to 0.
    public IEnumerator AnimationColorFadeIn(SpriteRenderer sprite, float wait, float step)
    {
        while (sprite != null && sprite.color.a > 0)
        {
            Color c = sprite.color;
            sprite.color = new Color(c.r, c.g, c.b, Mathf.Clamp(c.a - step, 0, 1));
            yield return new WaitForSeconds(wait);
        }
    }

    // Raises the alpha by step every wait seconds up to 1.
    public IEnumerator AnimationColorFadeOut(SpriteRenderer sprite, float wait, float step)
    {
        while (sprite != null && sprite.color.a < 1)
        {
            Color c = sprite.color;
            sprite.color = new Color(c.r, c.g, c.b, Mathf.Clamp(c.a + step, 0, 1));
            yield return new WaitForSeconds(wait);
        }
    }

    public void StartCoroutineFadeIn(SpriteRenderer sprite, float wait, float step)
    {
        StartCoroutine(AnimationColorFadeIn(sprite, wait, step));
    }

    public void ShowVideo(UnityAds_CS.Advertise advert, string id)
    {
        UnityAds_CS ads = GetComponent<UnityAds_CS>();
        ads.advert = advert;
        ads.PlayVideo(id);
    }
}
