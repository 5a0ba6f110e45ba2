/*
 * Wraps an existing MechPart but reports a caller-chosen level, so stats can be worked out as if
 * the part were at another enhancement level. Identity, template, max level and skills all come
 * from the wrapped part. ApplyStats runs the part's own stat logic but registers the wrapper, not
 * the part, as the modifier owner.
 */
using Mech.StaticData;
using Mech.Stats;
using Mech.Stats.Calculator;

namespace Mech.Model.MechParts
{
    public class EmulatedLeveledMechPart : ItemStatsOwner, StatModifierOwner
    {
        public readonly MechPart item;
        /// <summary>
        /// Public and mutable, so one wrapper can be moved to other levels and reused.
        /// </summary>
        public int EnhancedLevel;

        public EmulatedLeveledMechPart(MechPart item, int enhancedLevel)
        {
            this.item = item;
            EnhancedLevel = enhancedLevel;
        }

        public long UniqueId
        {
            get { return item.UniqueId; }
        }

        public int Level
        {
            get { return EnhancedLevel; }
        }

        public int MaxLevel
        {
            get { return item.MaxLevel; }
        }

        public void ApplyStats(StatsCalculator statsCalculator)
        {
            // Calls the part's internal overload with this wrapper as owner, so the modifiers are
            // attributed to the wrapper and its Level.
            item.ApplyStats(statsCalculator, this);
        }

        public ItemStatsCalculator Stats { get; set; }
        public ItemStatsCalculator MaxStats { get; set; }

        public MechPartTemplate MechPartTemplate
        {
            get { return item.MechPartTemplate; }
        }

        public ActiveSkillTemplate[] ActiveSkills
        {
            get { return item.ActiveSkills; }
        }
        
        public PassiveSkillTemplate PassiveSkillTemplate
        {
            get { return item.PassiveSkillTemplate; }
        }

        public override bool Equals(object obj)
        {
            var equals = false;

            var other = obj as ItemStatsOwner;
            if (other != null)
            {
                // Equality is by UniqueId against any ItemStatsOwner, so a wrapper equals its own
                // part and every other wrapper of that part, whatever the levels.
                equals = UniqueId == other.UniqueId;
            }

            return equals;
        }
    }
}
