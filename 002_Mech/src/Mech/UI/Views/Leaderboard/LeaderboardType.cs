/*
 * Five leaderboard categories with explicit values 0 to 4, so reordering the lines leaves every
 * member's number unchanged.
 */
namespace Mech.UI.Views.Leaderboard
{
    public enum LeaderboardType
    {
        GALAXY = 0,
        PLANET = 1,
        FRIENDS = 2,
        FACTION_A = 3,
        FACTION_B = 4,
    }
}
