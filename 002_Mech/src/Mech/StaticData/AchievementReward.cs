/*
 * Pairs one reward type with an integer amount for an achievement.
 */
namespace Mech.StaticData
{
    public class AchievementReward
    {
        public RewardType RewardType;

        public int RewardAmount;
    }
}
