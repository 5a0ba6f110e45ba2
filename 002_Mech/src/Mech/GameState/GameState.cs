namespace Mech.GameState
{
    /// <summary>
    /// Where the player is: in the menus, matching an opponent, or in a battle. MAIN_MENU is first,
    /// the default of a fresh session. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum GameState
    {
        MAIN_MENU,
        MATCHING,
        IN_BATTLE
    }
}
