/*
 * Holds spaceship upgrade slots and a player reference; SetCurrentSpaceship only tests whether
 * more than 50 monsters were defeated.
 */
using UnityEngine;

public class UpgradeManagerSpaceship : MonoBehaviour
{
    UpgradeSpaceShip[] spaceshipUpgrades;
    UpgradeSpaceShip currentSpaceshipUpgrade;
    PlayerManager player;

    void Start()
    {
    }

    void SetCurrentSpaceship(){
        if (PlayerManager.Instance.numberMonsterDefeated > 50)
        {

      
        }
    }

    void Update()
    {

    }

}
