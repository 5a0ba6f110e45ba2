namespace Mech.Model.Allies
{
    /// <summary>
    /// Which of the player's three ally lists an entry belongs to. Travels as one byte, the index
    /// in declaration order.
    /// </summary>
    public enum AlliesType
    {
        ALLIED,
        SENT_INVITATION,
        RECEIVED_INVITATION
    }
}
