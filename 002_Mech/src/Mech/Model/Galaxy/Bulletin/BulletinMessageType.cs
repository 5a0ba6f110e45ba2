namespace Mech.Model.Galaxy.Bulletin
{
    /// <summary>
    /// The kind of a bulletin board message. A player's own post, which the client builds as a
    /// placeholder until the server's copy arrives, keeps the default, the first member. Travels as
    /// one byte, the index in declaration order.
    /// </summary>
    public enum BulletinMessageType
    {
        MESSAGE
    }
}
