/*
 * Totals stats over a list of items. Each item exposes current Stats and MaxStats. Nothing is
 * cached: every property read walks all items again. Float stats are summed first and truncated
 * only at the end.
 */
using System;
using System.Collections.Generic;
using Mech.StaticData;

namespace Mech.Stats.Container
{
    public class ItemStats : Stats
    {
        /// <summary>
        /// Internal and mutable, so items added after construction count in later totals.
        /// </summary>
        internal readonly List<ItemStatsOwner> Items = new List<ItemStatsOwner>();

        /// <summary>
        /// Called with no arguments, the list stays empty and every total is 0.
        /// </summary>
        public ItemStats(params ItemStatsOwner[] items)
        {
            if (items.Length > 0)
            {
                Items.AddRange(items);
            }
        }

        private float SumItemStats(StatType statType)
        {
            float result = 0;

            foreach (ItemStatsOwner item in Items)
            {
                // Sums as floats so fractional parts combine before the caller's cast. For
                // example, 10.6 + 10.6 gives 21.2, which truncates to 21.
                result += item.Stats.getStat(statType).GetCurrent();
            }

            return result;
        }

        private float SumMaxItemStats(StatType statType)
        {
            float result = 0;

            foreach (ItemStatsOwner item in Items)
            {
                result += item.MaxStats.getStat(statType).GetCurrent();
            }

            return result;
        }

        /// <summary>
        /// Attack comes from each item's GetAttack rather than from a single stat type.
        /// </summary>
        private int SumAttack()
        {
            int result = 0;

            foreach (ItemStatsOwner item in Items)
            {
                result += item.Stats.GetAttack();
            }

            return result;
        }

        private int SumMaxAttack()
        {
            int result = 0;

            foreach (ItemStatsOwner item in Items)
            {
                result += item.MaxStats.GetAttack();
            }

            return result;
        }

        public override float TotalCritChance
        {
            // Rounded to one decimal. For example, 12.34 + 3.0 gives 15.34, which becomes 15.3.
            get { return (float) Math.Round(SumItemStats(StatType.CRIT_CHANCE), 1); }
        }

        public override int TotalHp
        {
            // The int cast truncates toward zero, so 99.7 gives 99. MechStats rounds instead.
            get { return (int) SumItemStats(StatType.MAX_HP); }
        }

        public override int TotalMaxHp
        {
            get { return (int) SumMaxItemStats(StatType.MAX_HP); }
        }

        public override int TotalSpeed
        {
            get { return (int) SumItemStats(StatType.SPEED); }
        }

        public override int TotalMaxSpeed
        {
            get { return (int) SumMaxItemStats(StatType.SPEED); }
        }

        public override int TotalPower
        {
            // Reads the POWER_REQ stat.
            get { return (int) SumItemStats(StatType.POWER_REQ); }
        }

        public override int TotalAttack
        {
            get { return SumAttack(); }
        }

        public override int TotalMaxAttack
        {
            get { return SumMaxAttack(); }
        }

        public override int TotalEvasion
        {
            get { return (int) SumItemStats(StatType.EVADE); }
        }

        public override int TotalMaxEvasion
        {
            get { return (int) SumMaxItemStats(StatType.EVADE); }
        }
    }
}
