/*
 * Additive modifier whose amount scales with the owner's level minus one, so at level 1 it adds
 * nothing.
 */
using Mech.Stats;

namespace Mech.StaticData
{
	public class StatAddPerLvlModifier : StatAddModifier
	{
		public StatAddPerLvlModifier(StatType statType, float value) : base (statType, value)
		{
		}

		public StatAddPerLvlModifier()
		{
		}

		public override float GetValue(object owner)
		{
			var itemStatsOwner = owner as ItemStatsOwner;
			// Owners that are not an ItemStatsOwner give 0. For example, level 4 with value 5
			// yields 3 * 5 = 15.
			var lvl = itemStatsOwner == null ? 0 : itemStatsOwner.Level - 1;
			return lvl * base.GetValue(owner);
		}
	}
}
