using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Texts and number culture, kept across scenes. Texts come from Resources/strings_en.txt
/// (key=value lines); an unknown key returns the key. Each loaded scene's shop entries and map
/// objects are localized once.
/// </summary>
public class LanguageManager : MonoBehaviour {

    public static LanguageManager Instance;
    public string locale = "en";
    public CultureInfo currentCulture = new CultureInfo("en-US");
    private Dictionary<string, string> strings = new Dictionary<string, string>();

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        foreach (string line in Resources.Load<TextAsset>("strings_en").text.Split('\n'))
        {
            int i = line.IndexOf('=');
            if (i > 0)
                strings[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
        }
        SceneManager.sceneLoaded += OnLevelLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnLevelLoaded;
    }

    void OnLevelLoaded(Scene scene, LoadSceneMode mode)
    {
        foreach (NewShopManager shop in FindObjectsOfType<NewShopManager>())
            shop.Localize();
        foreach (PlanetsActivator map in FindObjectsOfType<PlanetsActivator>())
            map.Localize();
    }

    public string GetLocalizedString(string key)
    {
        string text;
        return strings.TryGetValue(key, out text) ? text : key;
    }
}
