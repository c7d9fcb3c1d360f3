/*
 * Keeps the coin count in memory as an obscured long and mirrors it to a label and to saved data
 * through SaveManager. The first instance to start becomes the static cm, and every instance
 * subscribes to sceneLoaded. On each planet scene the count is reread from the save and
 * NumberCoinText is looked up again in the new scene. AddCoin changes only memory, while
 * SaveAddedCoin adds to a freshly read saved value, so calling just one makes the two diverge.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CoinManagerScript : MonoBehaviour {
    public static CoinManagerScript cm;

    private ObscuredLong numberCoin;    
    private Text cointText;

    void Start()
    {
        if (cm == null) {
            cm = this;
        }

        SceneManager.sceneLoaded += OnLevelLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnLevelLoaded;
    }

    private void OnLevelLoaded(Scene scene, LoadSceneMode mode)
    {
        if (GameObject.Find("GameData").GetComponent<GameData>().levelIsPlanet(scene.name)) {
            if (GameObject.Find("GameData").GetComponent<GameData>().godMode) {
                numberCoin = SaveManager.sm.GetSaveCoinValue();
            } else {
                numberCoin = SaveManager.sm.GetSaveCoinValue();
            }
            cointText = GameObject.Find("NumberCoinText").GetComponent<Text>();
            UpdateCoinText();
        }
    }

    public void UpdateCoinText() {
        // Formats with group separators from the current language culture, so 12345 shows as
        // "12,345" under English.
        cointText.text = numberCoin.ToString("n0", LanguageManager.Instance.currentCulture);
    }

    public void AddCoin(long number) {
        numberCoin = numberCoin + number;
    }

    public void SaveAddedCoin(long number) {
        SaveManager.sm.SetSaveCoinValue(SaveManager.sm.GetSaveCoinValue() + number);
    }

	public void LoadCoin() {
		numberCoin = SaveManager.sm.GetSaveCoinValue();
	}

    public long GetCoin() {
        return numberCoin;
    }

    public void SetCoin(long number) {
        numberCoin = number;
    }
    
    public void AddSaveShowCoin(long number) {        
            AddCoin(number);
            UpdateCoinText();
            SaveAddedCoin(number);
    }

    public void AddSaveCoin(long number)
    {
        AddCoin(number);
        SaveAddedCoin(number);
    }

    public GameObject InstantiateCoin(Vector3 pos) {
        // Spawns the coin effect at pos and then credits, displays and saves exactly one coin.
        GameObject obj = (GameObject)Instantiate(Resources.Load("CoinCanvasWin"));
        obj.transform.localPosition = pos;
        AddSaveShowCoin(1);

        return obj;
    }

    void Update() {
        
        
    }    
}
