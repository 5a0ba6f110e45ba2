/*
 * Enhancement tuning: a modifier for sacrificed items, feed points per level, and feeder strength
 * keyed by rarity.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class ItemEnhancementData
    {
        public float FeedPointsModFromSacrificedItems;

        public int[] FeedPointsForLevels;

        public Dictionary<Rarity, FeederStrengthInfo> FeederStrengthList = new Dictionary<Rarity, FeederStrengthInfo>();
    }
}
