/*
 * Per-level form of StatPerModifier: the resolved amount is multiplied by the owner's level minus
 * one.
 */
using Mech.Stats;

namespace Mech.StaticData
{
	public class StatPerPerLvlModifier : StatPerModifier
	{
		public StatPerPerLvlModifier(StatType statType, float value) : base(statType, value)
		{
		}

		public StatPerPerLvlModifier()
		{
		}

		public override float GetValue(object owner)
		{
			var itemStatsOwner = owner as ItemStatsOwner;
			// Owners that are not an ItemStatsOwner give 0. For example, level 3 with value 10
			// passes 20 to GetMultiplier.
			var lvl = itemStatsOwner == null ? 0 : itemStatsOwner.Level - 1;
			return lvl * base.GetValue(owner);
		}
	}
}
