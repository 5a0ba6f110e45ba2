namespace Mech.Battle.Pvp.Matching
{
    /// <summary>
    /// NORMAL lets the server pick an opponent; DESIRED asks for a chosen one (friendly, ally
    /// competition and revenge battles). Travels as one byte, the index in declaration order.
    /// </summary>
    public enum MatchType
    {
        NORMAL,
        DESIRED
    }
}
