namespace Mech.GameState
{
    /// <summary>
    /// Where the player is: in the menus, matching an opponent, or in a battle. NONE is first, the
    /// default of a fresh session, so the server's first SM_GAME_STATE switches to the main menu
    /// (GameStateService.OnReceivedGameState). Travels as one byte, the index in declaration order.
    /// </summary>
    public enum GameState
    {
        NONE,
        MAIN_MENU,
        MATCHING,
        IN_BATTLE
    }
}
