/*
 * Weapon kinds, from blades and lances to guns and launchers.
 */
namespace Mech.StaticData
{
    public enum WeaponType
    {
        BLADE,
        LANCE,
        PISTOL,
        SHOTGUN,
        ROCKET_LAUNCHER,
        MACHINE_GUN,
        SNIPER,
        MISSILE_LAUNCHER
    }
}
