/*
 * Works like StatSetModifier through the inherited Apply, but reports priority 40 instead of 10,
 * which is also above the additive 30.
 */
using Mech.Stats;

namespace Mech.StaticData
{
	public class StatFinSetModifier : StatSetModifier
	{
		public StatFinSetModifier(StatType statType, float value) : base(statType, value)
		{
		}

		public StatFinSetModifier()
		{
		}

		public override int GetPriority
		{
			get
			{
				return 40;
			}
		}

		public override string ToString()
		{
			return "StatSetFinFunction [" + base.ToString() + "]";
		}
	}
}
