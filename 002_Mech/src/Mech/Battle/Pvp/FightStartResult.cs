namespace Mech.Battle.Pvp
{
    /// <summary>
    /// The answer to a fight start request (SM_MECH_FIGHT_START_RESPONSE). Travels as one byte,
    /// the index in declaration order.
    /// </summary>
    public enum FightStartResult
    {
        OK,
        NO_FUEL,
        ERROR
    }
}
