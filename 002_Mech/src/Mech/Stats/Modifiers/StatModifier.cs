/*
 * Contract for a stat modifier: the stat type it targets, priority, value, validation, application
 * and conditions.
 */
using Mech.StaticData;

namespace Mech.Stats.Modifiers
{
    public abstract class StatModifier
    {
        /// <summary>
        /// Priority constants. The calculator's sorted set runs lower values first, so overrides
        /// come before final modifiers.
        /// </summary>
        protected const int P_OVERRIDE = 10;
        protected const int P_MUL_BASE = 20;
        protected const int P_ADD_BASE = 30;
        protected const int P_FIN = 40;

        public abstract StatType GetType { get; }

        public abstract int GetPriority { get; }
        public abstract float GetValue(object owner);

        public abstract bool Validate(Stat value);
        public abstract void Apply(Stat value);
        public abstract Conditions GetConditions { get; }
    }
}
