namespace Mech.Battle.Pvp.Matching
{
    /// <summary>
    /// The answer to a match request. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum MatchResponse
    {
        SUCCESS,
        NO_OPPONENTS,
        ERROR_OCCURED,
        NOT_ENOUGH_GOLD,
        ERROR_CHEATER
    }
}
