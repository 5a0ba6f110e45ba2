namespace Mech.Battle
{
    /// <summary>
    /// The kind of a battle; BattleTypeMethods groups them into pvp, free and shuffle-allowed
    /// kinds. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum BattleType
    {
        SKIRMISH,
        BASE_ASSAULT,
        BASE_ASSAULT_REVENGE,
        FRIENDLY_PVP,
        ALLY_COMPETITION_PVP,
        NPC_SKIRMISH,
        TREASURE,
        MINIGAME
    }
}
