namespace Mech.Battle
{
    /// <summary>
    /// The answer to a battle request (SM_REQUEST_BATTLE_RESPONSE). Any value but SUCCESS is shown
    /// by name as an error. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum BattleResponse
    {
        SUCCESS,
        ERROR
    }
}
