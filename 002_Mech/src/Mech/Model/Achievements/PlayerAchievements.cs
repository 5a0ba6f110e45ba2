/*
 * Holds a player's achievement state: a rank that is set explicitly and lists of completed and new
 * achievement ids. Appending does not check for duplicates, and AchievementRankHelper counts every
 * entry in the completed list.
 */
using System.Collections.Generic;

namespace Mech.Model.Achievements
{
    public class PlayerAchievements
    {
        public AchievementRank AchievementRank { get; private set; }

        public readonly List<int> CompletedAchievementIds = new List<int>();
        public readonly List<int> NewAchievementIds = new List<int>(); 

        public void SetRank(AchievementRank achievementRank)
        {
            AchievementRank = achievementRank;
        }

        public void AddCompletedAchievement(int completedAchievementId)
        {
            CompletedAchievementIds.Add(completedAchievementId);
        }
    }
}
