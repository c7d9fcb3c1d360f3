/// <summary>
/// A spaceship weapon (BombWeapon).
/// </summary>
public interface WeaponSpaceship {
}
