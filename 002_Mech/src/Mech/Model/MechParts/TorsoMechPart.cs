/*
 * Torso part that adds max HP, speed and evade modifiers to a stats calculator, then whatever the
 * base ApplyStats adds.
 */
using Mech.Network.Packets;
using Mech.Stats;
using UnityEngine;
using Mech.Stats.Calculator;
using Mech.Stats.Modifiers;

using Mech.StaticData;

namespace Mech.Model.MechParts
{
    public class TorsoMechPart : MechPartImpl<TorsoMechPartTemplate>
    {
        public TorsoMechPart(TorsoMechPartTemplate itemTemplate,
                             int maxLvl, long uniqueId,
                             MechPartEnhancementInfo EnhanceInfo) :
            base(itemTemplate, maxLvl, uniqueId, EnhanceInfo)
        {
        }

        internal override void ApplyStats(StatsCalculator stats, StatModifierOwner owner)
        {
            stats.addModifier(owner, new StatSetModifier(StatType.MAX_HP, Template.Hp));
            // HP growth uses a per-level modifier type different from the additive one used for
            // evade and speed.
            stats.addModifier(owner, new StatPerPerLvlModifier(StatType.MAX_HP, GetHpIncreaseModifier(MechPartTemplate.Rarity)));

            stats.addModifier(owner, new StatSetModifier(StatType.SPEED, Template.Speed));
            stats.addModifier(owner, new StatSetModifier(StatType.EVADE, Template.Evade));

            // Per-level growth is added only when the base value is positive, so a torso with zero
            // evade or speed keeps zero at every level.
            if(Template.Evade > 0)
            {
                stats.addModifier(owner, new StatAddPerLvlModifier(StatType.EVADE, getEvadeIncrease()));
            }

            if(Template.Speed > 0)
            {
                stats.addModifier(owner, new StatAddPerLvlModifier(StatType.SPEED, getSpeedIncrease()));
            }

            // Called after the torso's own modifiers, so the base class's modifiers are added
            // last.
            base.ApplyStats(stats, owner);
        }

        /// <summary>
        /// Returns 6.78 whatever rarity is passed in.
        /// </summary>
        private float GetHpIncreaseModifier(Rarity rarity)
        {
            
            return 6.78f;
        }

        private float getEvadeIncrease(){
            return 5.0f;
        }

        private float getSpeedIncrease(){
            return 5.0f;
        }
    }
}
