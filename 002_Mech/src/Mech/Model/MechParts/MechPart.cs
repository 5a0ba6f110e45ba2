/*
 * Abstract base for an equippable mech part. It holds the static template, a fixed unique id,
 * enhancement info, skills, display color and stat calculators. Level comes from EnhanceInfo, so
 * replacing or changing EnhanceInfo changes the level. The internal ApplyStats adds only
 * POWER_REQ; leg and arm parts override it to add their own modifiers and then call this base. The
 * public overload registers the part itself as owner, while EmulatedLeveledMechPart calls the
 * internal one with itself as owner.
 */
using Mech.Stats;
using UnityEngine;
using Mech.StaticData;
using Mech.Stats.Calculator;
using Mech.Util;
using Mech.Network.Packets;

namespace Mech.Model.MechParts
{
    public abstract class MechPart : ItemStatsOwner, StatModifierOwner
	{
        public static Color32 DEFAULT_ITEM_COLOR = ColorUtil.DEFAULT_COLOR;

        private readonly long uniqueId;
        public MechPartEnhancementInfo EnhanceInfo;
		public PassiveSkillTemplate PassiveSkillTemplate { get; set; }
		public ActiveSkillTemplate[] ActiveSkills { get; set; }
        public SkillTemplate PassiveSkill;
        public Color32 Color = DEFAULT_ITEM_COLOR;

        public ItemStatsCalculator Stats { get; set; }
        public ItemStatsCalculator MaxStats { get; set; }

        public MechPartTemplate MechPartTemplate { get; private set; }
        public int PowerReq { get { return MechPartTemplate.PowerReq; } }
        public long UniqueId { get { return uniqueId; } }
        public int MaxLevel { get; set; }
        public int Level { get { return EnhanceInfo.enhanceLevel; } }
        /// <summary>
        /// Only exact equality counts; a level above MaxLevel reports false.
        /// </summary>
        public bool IsMaxLvl { get { return Level == MaxLevel; } }

        protected MechPart(MechPartTemplate itemTemplate, int maxLevel, long uniqueId, MechPartEnhancementInfo enhanceInfo)
        {
            MechPartTemplate = itemTemplate;
            this.uniqueId = uniqueId;
            this.EnhanceInfo = enhanceInfo;
            this.MaxLevel = maxLevel;
        }


        internal virtual void ApplyStats(StatsCalculator stats, StatModifierOwner owner)
        {
            stats.addModifier(owner, new StatSetModifier(StatType.POWER_REQ, MechPartTemplate.PowerReq));
        }

        public void ApplyStats(StatsCalculator statsCalculator)
        {
            // Dispatches to the override of the concrete part type, with this part as the modifier
            // owner.
            ApplyStats(statsCalculator, this);
        }
    }
}
