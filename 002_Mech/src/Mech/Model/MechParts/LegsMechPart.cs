/*
 * Contributes a leg part's stats. Speed is set from the template and grows by a flat 11 per level
 * through an add-per-level modifier. Max HP and evade are set from the template, but at most one
 * of them grows with level: evade if the template has evade, otherwise HP if it has HP, otherwise
 * neither. The base class then adds the power requirement.
 */
using Mech.StaticData;
using Mech.Stats.Calculator;
using Mech.Stats.Modifiers;
using Mech.Network.Packets;
using Mech.Stats;


namespace Mech.Model.MechParts
{
    public class LegsMechPart : MechPartImpl<LegsMechPartTemplate>
    {
        public LegsMechPart(LegsMechPartTemplate itemTemplate, int maxLvl, long uniqueId, MechPartEnhancementInfo EnhanceInfo) : base(itemTemplate, maxLvl, uniqueId, EnhanceInfo)
        {
        }

        internal override void ApplyStats(StatsCalculator stats, StatModifierOwner owner)
        {
            stats.addModifier(owner, new StatSetModifier(StatType.SPEED, Template.Speed));
            // StatAddPerLvlModifier, unlike the HP growth below, which uses StatPerPerLvlModifier.
            stats.addModifier(owner, new StatAddPerLvlModifier(StatType.SPEED, GetSpeedIncrease(MechPartTemplate.Rarity)));

            stats.addModifier(owner, new StatSetModifier(StatType.MAX_HP, Template.Hp));            
            stats.addModifier(owner, new StatSetModifier(StatType.EVADE, Template.Evade));

            // Evade takes priority: legs with Evade 10 and Hp 500 get only evade growth of 5 per
            // level, while legs with Evade 0 and Hp 500 get HP growth with factor 3.78.
            if (Template.Evade > 0)
            {
                stats.addModifier(owner, new StatAddPerLvlModifier(StatType.EVADE, getEvadeIncrease()));
            }
            else if (Template.Hp > 0)
            {
                stats.addModifier(owner, new StatPerPerLvlModifier(StatType.MAX_HP, getHpIncreaseModifier()));
            }

            base.ApplyStats(stats, owner);
        }

        private float GetSpeedIncrease(Rarity rarity)
        {
            return 11;
        }

        private float getEvadeIncrease()
        {
            return 5;
        }

        private float getHpIncreaseModifier()
        {
            return 3.78f;
        }
    }
}
