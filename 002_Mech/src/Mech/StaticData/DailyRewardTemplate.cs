/*
 * One daily reward: a consecutive login count, a reward type and an amount.
 */
namespace Mech.StaticData
{
    public class DailyRewardTemplate
    {
        public int ConsecutiveLogins;
        public RewardType RewardType;
        public int RewardAmmount;
    }
}
