/*
 * MechStats whose key stats are pinned to values from an opponent info packet through final-value
 * overrides. The overrides are applied again after every unset-all.
 */
using Mech.Model.MechParts;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.Stats.Modifiers;

namespace Mech.Stats.Container
{
    public class OpponentMechStats : MechStats
    {
        private readonly OpponentMechInfoPacket StatsInfo;

        public OpponentMechStats(Model.MechParts.Mech mech, OpponentMechInfoPacket statsInfo)
            : base(mech)
        {
            StatsInfo = statsInfo;
            // Runs after StatsInfo is assigned, because Initialize reads it.
            Initialize();
        }

        public override void UnsetAllFinalStatValues()
        {
            base.UnsetAllFinalStatValues();
            // The base call removes all overrides. Initialize then restores the packet values, so
            // they survive an unset-all.
            Initialize();
        }

        private void Initialize()
        {	
			SetFinalStatValue(StatType.MAX_HP, StatsInfo.maxHp);
			SetFinalStatValue(StatType.SPEED, StatsInfo.speed);
			// Attack is halved before it is applied. For example, attack 300 gives DMG_PER_HIT
			// 150.
			SetFinalStatValue(StatType.DMG_PER_HIT, StatsInfo.attack/2f);
			SetFinalStatValue(StatType.ACCURACY, 100);
			SetFinalStatValue(StatType.HITS_PER_ATTACK, 1);
        }
    }
}
