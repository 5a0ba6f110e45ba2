namespace Mech.Model.Ship.Technology
{
    /// <summary>
    /// The outcome of a technology tree reset (SM_RESET_TECHNOLOGIES). Travels as one byte, the
    /// index in declaration order.
    /// </summary>
    public enum TechnologyResetResult
    {
        OK,
        ERROR
    }
}
