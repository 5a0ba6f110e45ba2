/*
 * Derives the player's achievement rank from the count of completed achievement ids. Each rank's
 * enum value is the number of extra achievements needed beyond the previous rank. Ranks are walked
 * in enum value order, and the values add up to cumulative thresholds. The class also computes the
 * credit reward per rank and maps a rank to its localized label key.
 */
using System;
using Mech.GameData;
using Mech.UI.Localization;
using UnityEngine;

namespace Mech.Model.Achievements
{
    public static class AchievementRankHelper
    {
        public static AchievementRank GetCurrentRank()
        {
            // CAPTAIN is returned when the count is below even the first cumulative threshold.
            AchievementRank achievementRank = AchievementRank.CAPTAIN;
            int achievementsHaveBeenCompleted = GameContainer.Player.PlayerAchievements.CompletedAchievementIds.Count;
            int neededAchievements = 0;
            // For example, if the ranks in order had values 0, 5 and 10, the thresholds would be
            // 0, 5 and 15; seven completed achievements would select the second rank.
            foreach (AchievementRank achievementRankEnum in Enum.GetValues(typeof(AchievementRank)))
            {
                neededAchievements += (int) achievementRankEnum;
                if (achievementsHaveBeenCompleted >= neededAchievements)
                {
                    achievementRank = achievementRankEnum;
                }
                else
                {
                    break;
                }
            }
            return achievementRank;
        }

        /// <summary>
        /// Stops at the first threshold above the count. With thresholds 0, 5 and 15 and 7
        /// completed, it returns 8. Once every threshold is reached, the loop ends on the total,
        /// and Max clamps the result to 0.
        /// </summary>
        public static int GetAchievementsNeededForNextRank()
        {
            int neededAchievements = 0;
            int achievementsHaveBeenCompleted = GameContainer.Player.PlayerAchievements.CompletedAchievementIds.Count;
            foreach (AchievementRank achievementRankEnum in Enum.GetValues(typeof(AchievementRank)))
            {
                neededAchievements += (int) achievementRankEnum;
                if (achievementsHaveBeenCompleted < neededAchievements)
                {
                    break;
                }
            }
            return Mathf.Max(0, neededAchievements - GameContainer.Player.PlayerAchievements.CompletedAchievementIds.Count);
        }

        public static int GetCreditReward(AchievementRank achievementRank)
        {
            // value * 10 is integer math, then the division is in float and the cube is truncated
            // to int. For example, value 2 gives 10 cubed, which is 1000.
            return (int) (Mathf.Pow((int) achievementRank * 10 / 2.0f, 3.0f));
        }

        public static LocalizedString ToLocalizedString(this AchievementRank achievementRank)
        {
            // Localization keys count from 1, so a rank value of 0 maps to LABEL_ACHIEVEMENT_RANK_1.
            return (LocalizedString) Enum.Parse(typeof(LocalizedString), "LABEL_ACHIEVEMENT_RANK_" + ((int) achievementRank + 1));
        }
    }
}
