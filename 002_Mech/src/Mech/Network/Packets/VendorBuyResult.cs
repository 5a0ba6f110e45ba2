namespace Mech.Network.Packets
{
    /// <summary>
    /// The outcome of a vendor purchase (SM_VENDOR_BUY). Any value but SUCCESS is shown as an
    /// error. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum VendorBuyResult
    {
        SUCCESS,
        ERROR
    }
}
