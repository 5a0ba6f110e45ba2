namespace Mech.Model.Galaxy
{
    /// <summary>
    /// The outcome of joining the galactic war beside an ally (SM_JOIN_ALLY_GALACTIC_WAR). Any
    /// value but OK is shown as an error. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum AllyJoinGalacticWarResult
    {
        OK,
        ERROR
    }
}
