/*
 * Each getter and setter pair reads and writes one ObscuredPrefs key. sm is set to the last
 * instance that woke so other code can reach it statically.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Saved player progress on the "GameData" object. Missing values read 0.
/// </summary>
public class SaveManager : MonoBehaviour {

    public static SaveManager sm;

    void Awake()
    {
        // sm stays null until an Awake has run, so code in other Awake methods may find it unset.
        sm = this;
    }

    public decimal GetSaveResources() { return ObscuredPrefs.GetDecimal("SaveResources"); }
    public void SetSaveResources(decimal value) { ObscuredPrefs.SetDecimal("SaveResources", value); }

    public long GetSaveCoinValue() { return ObscuredPrefs.GetLong("SaveCoins"); }
    public void SetSaveCoinValue(long value) { ObscuredPrefs.SetLong("SaveCoins", value); }

    public decimal GetSaveMiningValue() { return ObscuredPrefs.GetDecimal("SaveMiningValue"); }
    public void SetSaveMiningValue(decimal value) { ObscuredPrefs.SetDecimal("SaveMiningValue", value); }

    /// <summary>
    /// Each weapon name gets its own key, so different weapons never share a level.
    /// </summary>
    public int GetSaveWeaponUpgradeLevel(string weaponName) { return ObscuredPrefs.GetInt("SaveWeaponLevel_" + weaponName); }
    public void SetSaveWeaponUpgradeLevel(string weaponName, int level) { ObscuredPrefs.SetInt("SaveWeaponLevel_" + weaponName, level); }

    public long GetSaveMonstersDefeatedNumberValue() { return ObscuredPrefs.GetLong("SaveMonstersDefeated"); }
    public void SetSaveMonstersDefeatedNumberValue(long value) { ObscuredPrefs.SetLong("SaveMonstersDefeated", value); }
}
