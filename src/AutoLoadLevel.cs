/*
 * Waits on a timer at startup, can first wipe the save to begin a new stage, and then loads a
 * scene. Start checks ResetNumbers: the values 1, 3 and 5 each clear PlayerPrefs and
 * ObscuredPrefs, reset the cached GameData and three probes, and write a fresh save in which
 * ResetNumbers becomes the next even number. Update counts the public timer down, then loads
 * either the initial cut scene or the planet scene that matches that even number.
 */
using UnityEngine;

public class AutoLoadLevel : MonoBehaviour {
    /// <summary>
    /// Delay in seconds before Update loads a scene; it keeps decreasing after it passes zero.
    /// </summary>
    public float timer;
    private const string resetNumbers = "ResetNumbers";
    private const string upgradeUnlockerString = "upgradeUnlockerString";
    private const string counterPopUp = "Counter";
    private const string resourceTag = "Resources";
    private GameData data;
    private bool calledCutScene;



    // Use this for initialization
    void Start() {
        // These three values are read before any wipe, so they survive DeleteAll and are written
        // back. This carries the coins and both screen flags into the new stage.
        int monsterStartScreen = PlayerPrefs.GetInt("TutorialMonster");
        int cthulhuWarScreen = PlayerPrefs.GetInt("CthulhuSpawn");
        long coinValue = CoinManagerScript.cm.GetCoin();
        data = GameObject.Find("GameData").GetComponent<GameData>();

        if (PlayerPrefs.GetInt(resetNumbers) == 1)
        {                                   //resetta i punteggi e il numero dello startplanet
			// Both prefs stores are cleared before any new value is written; if the writes came
			// first, this wipe would erase them.
			PlayerPrefs.DeleteAll();
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteAll();
            data.invalidateCachedValues();
            GameObject.Find("Sonda1").GetComponent<Probe>().resetProbe();
            GameObject.Find("Sonda2").GetComponent<Probe>().resetProbe();
            GameObject.Find("Sonda3").GetComponent<Probe>().resetProbe();
            // Moving to the next even value ends the reset. The later checks look for 3 and 5, so
            // one Start runs at most one reset, and Update then maps 2 to Planet2.
            PlayerPrefs.SetInt(resetNumbers, 2);
            PlayerPrefs.SetInt(upgradeUnlockerString, 12);
            // Each stage starts with a fixed amount of resources: 2000 here, 4000 after the reset
            // from 3, and 6000 after the reset from 5.
            SaveManager.sm.SetSaveResources(2000);
            SaveManager.sm.SetSaveCoinValue(coinValue);
            // Marking the cut scene and tutorials as seen stops a reset save from replaying them.
            PlayerPrefs.SetInt("InitialCutSceneSeen", 1);
            PlayerPrefs.SetInt("mc_tutorial", 1);
            PlayerPrefs.SetInt("bank_tutorial", 1);
            PlayerPrefs.SetInt("battle_tutorial_fire_1", 1);
            PlayerPrefs.SetInt("CurrentMonsterID", 0);
            PlayerPrefs.SetInt("SpawnTimeStamp", 0);
            PlayerPrefs.SetInt("CurrentMonsterPosition", 0);
            PlayerPrefs.SetInt("NextSpawnEnemyInTime", 0);
            PlayerPrefs.SetInt("TutorialMonster", monsterStartScreen);
            PlayerPrefs.SetInt("CthulhuSpawn", cthulhuWarScreen);
        }

        // Same steps as the block above, for the second reset; it ends with ResetNumbers at 4.
        if (PlayerPrefs.GetInt(resetNumbers) == 3)
        {
			PlayerPrefs.DeleteAll();
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteAll();
            data.invalidateCachedValues();
            GameObject.Find("Sonda1").GetComponent<Probe>().resetProbe();
            GameObject.Find("Sonda2").GetComponent<Probe>().resetProbe();
            GameObject.Find("Sonda3").GetComponent<Probe>().resetProbe();
            PlayerPrefs.SetInt(resetNumbers, 4);
            PlayerPrefs.SetInt(upgradeUnlockerString, 12);
            SaveManager.sm.SetSaveResources(4000);
            SaveManager.sm.SetSaveCoinValue(coinValue);
            PlayerPrefs.SetInt("InitialCutSceneSeen", 1);
            PlayerPrefs.SetInt("mc_tutorial", 1);
            PlayerPrefs.SetInt("bank_tutorial", 1);
            PlayerPrefs.SetInt("battle_tutorial_fire_1", 1);
            PlayerPrefs.SetInt("CurrentMonsterID", 0);
            PlayerPrefs.SetInt("SpawnTimeStamp", 0);
            PlayerPrefs.SetInt("CurrentMonsterPosition", 0);
            PlayerPrefs.SetInt("NextSpawnEnemyInTime", 0);
            PlayerPrefs.SetInt("TutorialMonster", monsterStartScreen);
            PlayerPrefs.SetInt("CthulhuSpawn", cthulhuWarScreen);
        }

        // Third reset; it ends with ResetNumbers at 6 and 6000 resources.
        if (PlayerPrefs.GetInt(resetNumbers) == 5)
        {
			PlayerPrefs.DeleteAll();
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteAll();
            data.invalidateCachedValues();
            GameObject.Find("Sonda1").GetComponent<Probe>().resetProbe();
            GameObject.Find("Sonda2").GetComponent<Probe>().resetProbe();
            GameObject.Find("Sonda3").GetComponent<Probe>().resetProbe();
            PlayerPrefs.SetInt(resetNumbers, 6);
            PlayerPrefs.SetInt(upgradeUnlockerString, 12);
            SaveManager.sm.SetSaveResources(6000);
            SaveManager.sm.SetSaveCoinValue(coinValue);
            PlayerPrefs.SetInt("InitialCutSceneSeen", 1);
            PlayerPrefs.SetInt("mc_tutorial", 1);
            PlayerPrefs.SetInt("bank_tutorial", 1);
            PlayerPrefs.SetInt("battle_tutorial_fire_1", 1);
            PlayerPrefs.SetInt("CurrentMonsterID", 0);
            PlayerPrefs.SetInt("SpawnTimeStamp", 0);
            PlayerPrefs.SetInt("CurrentMonsterPosition", 0);
            PlayerPrefs.SetInt("NextSpawnEnemyInTime", 0);
            PlayerPrefs.SetInt("TutorialMonster", monsterStartScreen);
            PlayerPrefs.SetInt("CthulhuSpawn", cthulhuWarScreen);
        }
    }

    // Update is called once per frame
    void Update() {
        timer = timer - Time.deltaTime;
        // Once the timer is at or below zero it stays there, so this branch runs on every later
        // frame until the scene change takes effect.
        if (timer <= 0)
        {
            // Only a save without this flag goes to the cut scene, which sets it, so the cut scene
            // plays once; every stage reset sets it too.
            if (PlayerPrefs.GetInt("InitialCutSceneSeen") != 1)
            {
                PlayerPrefs.SetInt("InitialCutSceneSeen", 1);
                Application.LoadLevel("InitialCutScene");
            }
            else
            {
                // Only 0, 2, 4 and 6 map to a scene. Any other value loads nothing, and the check
                // simply repeats on the next frame.
                switch (PlayerPrefs.GetInt(resetNumbers))
                {
                    case 0:
                        Application.LoadLevel("Planet");
                        break;
                    case 2:
                        Application.LoadLevel("Planet2");
                        break;
                    case 4:
                        Application.LoadLevel("Planet3");
                        break;
                    case 6:
                        Application.LoadLevel("Planet4");
                        break;
                    default:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Loads the cut scene directly, without setting InitialCutSceneSeen the way Update does.
    /// </summary>
    void CallStartCutScene()
    {
        Application.LoadLevel("InitialCutScene");
    }
}
