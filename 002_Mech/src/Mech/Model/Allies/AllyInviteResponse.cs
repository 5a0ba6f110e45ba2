namespace Mech.Model.Allies
{
    /// <summary>
    /// The outcome of an ally invitation (SM_ALLY_INVITE_RESPONSE). Any value but SUCCESS is shown
    /// as an error. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum AllyInviteResponse
    {
        SUCCESS,
        ERROR
    }
}
