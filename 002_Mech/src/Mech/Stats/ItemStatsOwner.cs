/*
 * Contract for an item that carries stats: its unique id, current and maximum level, part
 * template, active and passive skills, and settable current and maximum stat calculators.
 */
using Mech.Stats.Calculator;
using Mech.StaticData;

namespace Mech.Stats
{
	public interface ItemStatsOwner : StatModifierOwner
	{
		long UniqueId { get; }
		int Level { get; }
		int MaxLevel { get; }
		/// <summary>
		/// Takes the calculator the item's stats go into.
		/// </summary>
		void ApplyStats (StatsCalculator statsCalculator);

		ItemStatsCalculator Stats { get; set; }
		ItemStatsCalculator MaxStats { get; set; }
		MechPartTemplate MechPartTemplate { get; }
		ActiveSkillTemplate[] ActiveSkills { get; }
		PassiveSkillTemplate PassiveSkillTemplate { get; }
	}
}
