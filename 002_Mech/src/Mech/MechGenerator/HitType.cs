namespace Mech.MechGenerator
{
    /// <summary>
    /// The kind of hit a mech takes, by the attacker's weapon. The names are part of the clip
    /// names ("GetHit_" + name), so they must stay as they are.
    /// </summary>
    public enum HitType
    {
        HandGun,
        Shotgun,
        MachineGun,
        Melee
    }
}
