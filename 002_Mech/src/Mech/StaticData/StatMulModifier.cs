/*
 * Multiplicative stat modifier with priority 20 that scales the stat's current value by its
 * resolved amount.
 */
using Mech.Stats;

namespace Mech.StaticData
{
	public class StatMulModifier : BaseStatModifier
	{
		public StatMulModifier()
		{
		}

		public StatMulModifier(StatType statType, float value) : base(statType, value)
		{
		}

		public override int GetPriority
		{
			get
			{
				return 20;
			}
		}

		public override void Apply(Stat value)
		{
			// Adding Current*v - Current sets Current to Current*v. For example, 40 with 1.5 adds
			// 20, which gives 60.
			value.AddToCurrent(value.Current * GetValue(value.Owner) - value.Current);
		}

		public override string ToString()
		{
			return "StatMulFunction [" + base.ToString() + "]";
		}
	}
}
