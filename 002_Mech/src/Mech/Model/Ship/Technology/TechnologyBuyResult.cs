namespace Mech.Model.Ship.Technology
{
    /// <summary>
    /// The outcome of a technology purchase (SM_BUY_TECHNOLOGY). Any value but SUCCESS is shown as
    /// the reason of an error. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum TechnologyBuyResult
    {
        SUCCESS,
        NOT_ENOUGH_BUILD_TECH,
        NOT_ENOUGH_GOLD,
        OTHER
    }
}
