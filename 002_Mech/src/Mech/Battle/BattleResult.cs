namespace Mech.Battle
{
    /// <summary>
    /// How a whole battle ended for the player (SM_PVP_BATTLE_RESULT). WITHDRAW skips the battle
    /// playback. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum BattleResult
    {
        WIN,
        LOSE,
        WITHDRAW
    }
}
