/*
 * Contributes an arm's combat stats to a stats calculator. Damage and push-back get a base value
 * from the template plus a per-level modifier with fixed factors (6.78 and 1.69). Hits per attack
 * and accuracy are set from the template without level growth. The base class call at the end then
 * adds the power requirement.
 */
using Mech.StaticData;
using Mech.Stats.Calculator;
using Mech.Stats.Modifiers;
using Mech.Network.Packets;
using Mech.Stats;

namespace Mech.Model.MechParts
{
    public class ArmMechPart : MechPartImpl<ArmMechPartTemplate>
    {
        public ArmMechPart(ArmMechPartTemplate itemTemplate, int maxLvl, long uniqueId, MechPartEnhancementInfo EnhanceInfo) : base(itemTemplate, maxLvl, uniqueId, EnhanceInfo)
        {
        }

        internal override void ApplyStats(StatsCalculator stats, StatModifierOwner owner)
        {
            stats.addModifier(owner, new StatSetModifier(StatType.DMG_PER_HIT, Template.DmgPerHit));
            // Damage growth is a StatPerPerLvlModifier with factor 6.78, whichever rarity is
            // passed in.
            stats.addModifier(owner, new StatPerPerLvlModifier(StatType.DMG_PER_HIT, GetDmgIncreaseModifier(Template.Rarity)));

            stats.addModifier(owner, new StatSetModifier(StatType.PUSH_BACK_PER_HIT, Template.PushBackPerHit));
            // Push-back growth uses factor 1.69, again the same for every rarity.
            stats.addModifier(owner, new StatPerPerLvlModifier(StatType.PUSH_BACK_PER_HIT, GetPushBackIncreaseModifier(MechPartTemplate.Rarity)));

            stats.addModifier(owner, new StatSetModifier(StatType.HITS_PER_ATTACK, Template.HitsPerAttack));
            stats.addModifier(owner, new StatSetModifier(StatType.ACCURACY, Template.AccuracyPer));

            // Runs last, so POWER_REQ is added after the arm-specific modifiers, under the same
            // owner.
            base.ApplyStats(stats, owner);
        }

        private float GetDmgIncreaseModifier(Rarity rarity)
        {
            return 6.78f;
        }

        private float GetPushBackIncreaseModifier(Rarity rarity)
        {
            return 1.69f;
        }
    }
}
