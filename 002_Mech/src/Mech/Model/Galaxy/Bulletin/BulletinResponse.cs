namespace Mech.Model.Galaxy.Bulletin
{
    /// <summary>
    /// The outcome of posting or removing a bulletin board message. Any value but OK is shown as an
    /// error. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum BulletinResponse
    {
        OK,
        ERROR
    }
}
