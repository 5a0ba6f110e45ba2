namespace Mech.Model.MechParts
{
    /// <summary>
    /// The outcome of a paint request (SM_MECH_PAINT_RESULT). Only OK applies the new colours; any
    /// other value keeps the pending ones. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum MechPaintResult
    {
        OK,
        ERROR
    }
}
