/*
 * An abstract base for spaceship upgrades. It keeps the two arm images and the body image given at
 * construction and returns them through getters. It also exposes a weapons array. Each subclass
 * must build its own battle buttons in CreateAndShowButtonsBattleUI.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UpgradeSpaceShip
{
    UnityEngine.UI.Image rightArmImage;
    UnityEngine.UI.Image LeftArmImage;
    UnityEngine.UI.Image spaceshipImage;
    public WeaponSpaceship[] spaceshipWeapons;

    public abstract void CreateAndShowButtonsBattleUI();

    /// <summary>
    /// The images are stored as given, with no null check.
    /// </summary>
    public UpgradeSpaceShip(UnityEngine.UI.Image rightArmImage, UnityEngine.UI.Image LeftArmImage, UnityEngine.UI.Image spaceshipImage)
    {
        this.rightArmImage = rightArmImage;
        this.LeftArmImage = LeftArmImage;
        this.spaceshipImage = spaceshipImage;
    }

    public UnityEngine.UI.Image GetPlayerSpaceshipRightArmImage()
    {
        return this.rightArmImage;
    }
    public UnityEngine.UI.Image GetPlayerSpaceshipLeftArmImage()
    {
        return this.LeftArmImage;
    }
    public UnityEngine.UI.Image GetPlayerSpaceshipImage()
    {
        return this.spaceshipImage;
    }

}
