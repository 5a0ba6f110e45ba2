/*
 * Totals for one mech come from two MechStatsCalculator instances built for the same mech. One is
 * created with false and feeds the plain totals; the other is created with true and feeds the Max
 * totals. Every modifier added or ended is applied to both. Final-value overrides are stored under
 * a FinalStatModifierOwner, and that owner's equality depends only on the stat type.
 */
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.Stats.Calculator;
using Mech.Stats.Modifiers;

namespace Mech.Stats.Container
{
    public class MechStats : Stats
    {
        protected readonly MechStatsCalculator MechStatsCalculator;
        private readonly MechStatsCalculator MechMaxStatsCalculator;

        public MechStats(Model.MechParts.Mech mech)
        {
            MechStatsCalculator = new MechStatsCalculator(mech, false);
            MechMaxStatsCalculator = new MechStatsCalculator(mech, true);
        }

        public override float TotalCritChance
        {
            get { return MechStatsCalculator.getStat(StatType.CRIT_CHANCE).GetCurrent(); }
        }

        public override int TotalHp
        {
            // GetCurrentInt uses Math.Round's default banker's rounding. For example, 98.5 gives
            // 98 and 99.5 gives 100.
            get { return MechStatsCalculator.getStat(StatType.MAX_HP).GetCurrentInt(); }
        }

        public override int TotalMaxHp
        {
            get { return MechMaxStatsCalculator.getStat(StatType.MAX_HP).GetCurrentInt(); }
        }

        public override int TotalSpeed
        {
            get { return MechStatsCalculator.getStat(StatType.SPEED).GetCurrentInt(); }
        }

        public override int TotalMaxSpeed
        {
            get { return MechMaxStatsCalculator.getStat(StatType.SPEED).GetCurrentInt(); }
        }

        public override int TotalPower
        {
            get { return MechStatsCalculator.getStat(StatType.POWER_REQ).GetCurrentInt(); }
        }

        public override int TotalAttack
        {
            get { return MechStatsCalculator.GetAttack(); }
        }

        public override int TotalMaxAttack
        {
            get { return MechMaxStatsCalculator.GetAttack(); }
        }

        public override int TotalEvasion
        {
            get { return MechStatsCalculator.getStat(StatType.EVADE).GetCurrentInt(); }
        }

        public override int TotalMaxEvasion
        {
            get { return MechMaxStatsCalculator.getStat(StatType.EVADE).GetCurrentInt(); }
        }

        public void SetFinalStatValue(StatType stat, float value)
        {
            // Ends any earlier override first. A new proxy with the same owner, conditions and
            // priority would compare equal to the old one and be skipped as already active.
            UnsetFinalStatValue(stat);
            // A fresh owner is enough, because equality is by stat type alone.
            StatModifierOwner owner = new FinalStatModifierOwner(stat);
            MechStatsCalculator.addModifier(owner, new StatFinSetModifier(stat, value));
            // The Max calculator gets the same owner with a value of 0.
            MechMaxStatsCalculator.addModifier(owner, new StatFinSetModifier(stat, 0));
        }

        public virtual void UnsetAllFinalStatValues()
        {
            // Runs over every StatType value, and each UnsetFinalStatValue scans every set in both
            // calculators.
            foreach (StatType statType in System.Enum.GetValues(typeof(StatType)))
            {
                UnsetFinalStatValue(statType);
            }
        }

        public void UnsetFinalStatValue(StatType stat)
        {
            StatModifierOwner owner = new FinalStatModifierOwner(stat);
            MechStatsCalculator.endModifier(owner);
            MechMaxStatsCalculator.endModifier(owner);
        }

        /// <summary>
        /// The same StatModifiers goes to both calculators. If it is null, each calculator logs its
        /// own warning.
        /// </summary>
        public void ApplyStatModifiers(StatModifierOwner statModifierOwner, StatModifiers statModifiers)
        {
            MechStatsCalculator.addModifier(statModifierOwner, statModifiers);
            MechMaxStatsCalculator.addModifier(statModifierOwner, statModifiers);
        }

        public void EndStatModifiers(StatModifierOwner statModifierOwner)
        {
            MechStatsCalculator.endModifier(statModifierOwner);
            MechMaxStatsCalculator.endModifier(statModifierOwner);
        }
    }
}
