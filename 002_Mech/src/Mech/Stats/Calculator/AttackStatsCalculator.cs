/*
 * Computes attack as damage per hit × hits per attack × accuracy/100, truncated to int: 20, 3 and
 * 90 give 54.
 */
using Mech.StaticData;

namespace Mech.Stats.Calculator {
	public class AttackStatsCalculator<T> : OwnedStatsCalculator<T> {

		public AttackStatsCalculator(T owner) : base(owner) {}
		
		public virtual int GetAttack() {
			var hitsPerAttack = getStat(StatType.HITS_PER_ATTACK); 
			var dmgPerHit = getStat(StatType.DMG_PER_HIT);
			var accuracy = getStat(StatType.ACCURACY);
			
			return (int)(dmgPerHit.GetCurrent()*hitsPerAttack.GetCurrent()*(accuracy.GetCurrent()/ 100.0f));
		}
	}
}
