/*
 * Modifier with priority 10 that fills the stat's data from its resolved value through
 * FillStatData.
 */
using Mech.Stats;

namespace Mech.StaticData
{
	public class StatSetModifier : BaseStatModifier
	{
		public StatSetModifier(StatType statType, float value) : base(statType, value)
		{
		}

		public StatSetModifier()
		{
		}

		public override int GetPriority
		{
			get
			{
				return 10;
			}
		}

		public override void Apply(Stat value)
		{
			// Unlike the add and multiply modifiers, this does not read Current at all.
			value.FillStatData(GetValue(value.Owner));
		}

		public override string ToString()
		{
			return "StatSetFunction [" + base.ToString() + "]";
		}
	}
}
