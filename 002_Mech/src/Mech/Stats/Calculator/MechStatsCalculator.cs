/*
 * Computes a mech's stats from its parts: base values are summed over equipped items and attack is
 * taken per arm. The Max flag, fixed at construction, selects every part's MaxStats instead of its
 * current Stats.
 */
using Mech.Model.MechParts;
using Mech.StaticData;
using System;

namespace Mech.Stats.Calculator {
	public class MechStatsCalculator : AttackStatsCalculator<Model.MechParts.Mech> {

		private readonly bool Max;

		public MechStatsCalculator(Model.MechParts.Mech owner, bool max) : base(owner) {
			Max = max;
		}
		
		public override float getBaseStatValue(StatType statType) {
			return SumItemStats(statType);
		}
		
		/// <summary>
		/// Wraps the part's value in a new stat with the part's template as a condition, then
		/// passes it through getStat.
		/// </summary>
		public Stat GetItemStat(MechPart item, StatType type) {
			return getStat(type, new Stat(type, (Max ? item.MaxStats : item.Stats).getStat(type).GetCurrent()).With(ConditionKey.ITEM_TEMPLATE, item.MechPartTemplate));
		}
		
		/// <summary>
		/// Arms are summed as floats and truncated once: 20 and 12.5 give 32.
		/// </summary>
		public override int GetAttack() {
			return (int)(GetAttack(Owner.LeftArm) + GetAttack(Owner.RightArm));
		}

		/// <summary>
		/// Accuracy is capped at 100 here, unlike the base formula: 10 damage, 2 hits and 120
		/// accuracy give 20, not 24.
		/// </summary>
		public float GetAttack(MechPart item) {
			return GetItemStat(item, StatType.DMG_PER_HIT).GetCurrent() 
				*  GetItemStat(item, StatType.HITS_PER_ATTACK).GetCurrent() 
				*  (Math.Min(GetItemStat(item, StatType.ACCURACY).GetCurrent(), 100) / 100.0f);
		}
		

		
		private float SumItemStats(StatType statType) {
			return SumItemStats(statType, new Stat());
		}
		
		private float SumItemStats(StatType statType, Stat contexHolder) {
			float sum = 0;
			foreach(var ownerPart in Owner.GetEquippedItems()) {
				sum += (Max ? ownerPart.MaxStats : ownerPart.Stats).getStat(statType, 0, contexHolder).GetCurrent();
			}

			return sum;
		}
		

		
	}
}
