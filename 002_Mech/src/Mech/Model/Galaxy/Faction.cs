namespace Mech.Model.Galaxy
{
    /// <summary>
    /// A side in the galactic war. NONE (no side, or a draw as a war's winner) is first, so it is
    /// the byte 0 on the wire. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum Faction
    {
        NONE,
        FACTION_A,
        FACTION_B
    }
}
