/*
 * Keeps the inherited priority 20, but adds Current times the stat's multiplier for the resolved
 * value.
 */
using Mech.Stats;

namespace Mech.StaticData
{
	public class StatPerModifier : StatMulModifier
	{
		public StatPerModifier(StatType statType, float value) : base(statType, value)
		{
		}

		public StatPerModifier()
		{
		}

		public override void Apply(Stat statValue)
		{
			// Adds on top of Current instead of rescaling it the way the parent's Apply does.
			statValue.AddToCurrent(statValue.Current * statValue.GetMultiplier(GetValue(statValue.Owner)));
		}

		public override string ToString()
		{
			return "StatPerFunction [" + base.ToString() + "]";
		}
	}
}
