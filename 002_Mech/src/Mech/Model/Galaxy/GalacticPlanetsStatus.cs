namespace Mech.Model.Galaxy
{
    /// <summary>
    /// Whether a planet is being fought over. Only planets IN_CONFLICT can be landed on, selected
    /// or fought for. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum GalacticPlanetsStatus
    {
        IN_CONFLICT,
        NOT_IN_CONFLICT
    }
}
