namespace Mech.Gacha
{
    /// <summary>
    /// Why a gacha request failed (SM_GACHA_FAILED); shown by name. Travels as one byte, the index
    /// in declaration order.
    /// </summary>
    public enum GachaFailReason
    {
        ERROR
    }
}
