namespace Mech.Battle.Pvp
{
    /// <summary>
    /// How one mech fight of a battle ended for the player (SM_MECH_FIGHT_END). Travels as one
    /// byte, the index in declaration order.
    /// </summary>
    public enum MechFightResult
    {
        Victory,
        Defeat
    }
}
