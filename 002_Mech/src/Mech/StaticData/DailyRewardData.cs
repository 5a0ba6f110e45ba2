/*
 * Daily reward templates keyed by int, in an initially empty dictionary.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class DailyRewardData
    {
        public Dictionary<int, DailyRewardTemplate> DailyRewardList = new Dictionary<int, DailyRewardTemplate>();
    }
}
