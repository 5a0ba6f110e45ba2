namespace Mech.Model.MechParts
{
    /// <summary>
    /// The outcome of an enhance request (SM_MECH_PART_ENHANCE_RESULT). Any value but SUCCESS is
    /// shown as an error. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum MechPartEnhanceResult
    {
        SUCCESS,
        ERROR
    }
}
