/*
 * Holds a bomb weapon's upgrade level, which is persisted through SaveManager under weaponName.
 * InitWeapon loads the level. RaiseUpgradedValue adds to the saved level, not the in-memory one,
 * and writes the sum back, so a saved 2 raised by 1 becomes 3.
 */
using UnityEngine;

public class BombWeapon : WeaponSpaceship
{
	public int weaponLevel;
	public int damageValue = 0;

	public string weaponName = "BombWeapon";

	public BombWeapon() {}

	public void InitWeapon(){
		SetUpgradedValue ();
	}

	public int GetUpgradedValue (){
		return weaponLevel;
	}

	public void SetUpgradedValue(){
		weaponLevel = SaveManager.sm.GetSaveWeaponUpgradeLevel (weaponName);
	}
	public void RaiseUpgradedValue(int valueToRaise){
		weaponLevel = SaveManager.sm.GetSaveWeaponUpgradeLevel (weaponName) + valueToRaise;
		SaveManager.sm.SetSaveWeaponUpgradeLevel (weaponName, weaponLevel);
	}

	public void CalculateWeaponForce2Level(){
	}

	public void CreateAndAddWeaponButton(){ }
	public void ManageShoot(){
	}
	public void ManageRecharge(){
	}
}
