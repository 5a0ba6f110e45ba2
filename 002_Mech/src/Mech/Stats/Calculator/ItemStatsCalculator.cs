/*
 * Stats calculator for one item whose owner applies its stats on the first Init call only.
 */
namespace Mech.Stats.Calculator {
	public class ItemStatsCalculator : AttackStatsCalculator<ItemStatsOwner> {

		private bool Initialized;
		
		public ItemStatsCalculator(ItemStatsOwner owner) : base(owner) {}
		
		/// <summary>
		/// The flag is set before ApplyStats, so an Init call made during it returns at once.
		/// </summary>
		public void Init() {
			if(!Initialized) {
				Initialized = true;
				Owner.ApplyStats(this);
			}
		}
	}
}
