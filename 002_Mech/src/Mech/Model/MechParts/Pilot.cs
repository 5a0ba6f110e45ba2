/*
 * A pilot part whose stat contribution is critical chance; it also carries the active skill
 * templates resolved by MechPartFactory.
 */
using Mech.Network.Packets;
using Mech.Stats;
using Mech.Stats.Calculator;
using Mech.Stats.Modifiers;
using Mech.Model.Ship;
using Mech.Model.MechParts;
using UnityEngine;
using Mech.StaticData;

namespace Mech.Model.MechParts
{
    public class Pilot : MechPartImpl<PilotTemplate>
    {
        public Pilot(PilotTemplate itemTemplate,
                     int maxLvl, long uniqueId,
                     MechPartEnhancementInfo EnhanceInfo,
                     ActiveSkillTemplate[] activeSkills) :
            base(itemTemplate, maxLvl, uniqueId, EnhanceInfo)
        {
            // Ids of 0 or less were already dropped by the factory, so this array may be empty.
            ActiveSkills = activeSkills;
        }

        /// <summary>
        /// Sets crit chance to the template's proc value, then adds 0.53 per level. There is no
        /// base.ApplyStats call here, unlike in TorsoMechPart.
        /// </summary>
        internal override void ApplyStats(StatsCalculator stats, StatModifierOwner owner)
        {
            stats.addModifier(owner, new StatSetModifier(StatType.CRIT_CHANCE, Template.CritChanceProc));
            stats.addModifier(owner, new StatAddPerLvlModifier(StatType.CRIT_CHANCE, GetCritChanceIncrease()));
        }

        private float GetCritChanceIncrease()
        {
            return 0.53f;
        }
    }
}
