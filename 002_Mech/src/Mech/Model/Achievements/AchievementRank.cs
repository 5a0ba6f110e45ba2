namespace Mech.Model.Achievements
{
    /// <summary>
    /// The player's achievement rank. Each value is the number of completed achievements needed on
    /// top of the previous rank's, and it also sets the rank's credit reward and label number (see
    /// AchievementRankHelper); the lower-case name is the rank's sprite name. CAPTAIN is the
    /// starting rank.
    /// </summary>
    public enum AchievementRank
    {
        CAPTAIN = 0,
        MAJOR = 1,
        LIEUTENANT_COLONEL = 2,
        COLONEL = 3,
        BRIGADIER_GENERAL = 4,
        MAJOR_GENERAL = 5,
        LIEUTENANT_GENERAL = 6,
        GENERAL = 7,
        FIELD_MARSHAL = 8
    }
}
