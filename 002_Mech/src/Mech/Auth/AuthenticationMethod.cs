namespace Mech.Auth
{
    /// <summary>
    /// How an account signs in: the game's own accounts, Kongregate or Facebook. Travels as one
    /// byte, the index in declaration order.
    /// </summary>
    public enum AuthenticationMethod
    {
        SYRINIA_MECH,
        KONGREGATE,
        FACEBOOK
    }
}
