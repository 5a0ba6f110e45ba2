/*
 * Base for calculators bound to one owner; every stat routed through getStat(type, stat) gets that
 * owner set before the base calculator handles it.
 */
namespace Mech.Stats.Calculator {
	public abstract class OwnedStatsCalculator<T> : StatsCalculator {
		public readonly T Owner;
		
		public OwnedStatsCalculator(T owner) {
			Owner = owner;
		}

		internal override Stat getStat(StaticData.StatType statType, Stat stat)
		{
			stat.Owner = Owner;
			return base.getStat(statType, stat);
		}
	}
}
