namespace Mech.Model.Mailbox
{
    /// <summary>
    /// The outcome of a mail remove request (SM_MAIL_REMOVE), one for the whole batch. Travels as
    /// one byte, the index in declaration order.
    /// </summary>
    public enum MailRemoveResult
    {
        SUCCESS,
        ERROR
    }
}
