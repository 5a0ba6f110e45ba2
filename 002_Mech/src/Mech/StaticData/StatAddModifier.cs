/*
 * Additive stat modifier that adds its resolved value, computed for the stat's owner, to the
 * stat's current value.
 */
using Mech.Stats;

namespace Mech.StaticData
{
	public class StatAddModifier : BaseStatModifier
	{
		public StatAddModifier()
		{
		}

		public StatAddModifier(StatType statType, float value) : base(statType, value)
		{
		}

		public override int GetPriority
		{
			get
			{
				// For comparison with the other modifier types: set uses 10, multiply 20, and
				// final set 40.
				return 30;
			}
		}

		public override void Apply(Stat value)
		{
			value.AddToCurrent(GetValue(value.Owner));
		}

		public override string ToString()
		{
			return "StatAddFunction [" + base.ToString() + "]";
		}
	}
}
