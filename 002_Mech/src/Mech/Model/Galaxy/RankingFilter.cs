namespace Mech.Model.Galaxy
{
    /// <summary>
    /// Whose players a ranking request lists: everyone, the player's allies, or one faction.
    /// Travels as one byte, the index in declaration order.
    /// </summary>
    public enum RankingFilter
    {
        ALL,
        ALLIES,
        FACTION_A,
        FACTION_B
    }
}
