/*
 * Stat modifier with a fixed StatType and constant Value, applied only when its optional
 * Conditions pass for the given stat.
 */
using Mech.Stats;
using Mech.Stats.Modifiers;
namespace Mech.StaticData
{

    public abstract class BaseStatModifier : StatModifier
    {
        public StatType StatType;
        public float Value;
        public Conditions Conditions = new Conditions();

        protected BaseStatModifier()
        {}

        protected BaseStatModifier(StatType statType, float value)
        {
            StatType = statType;
            Value = value;
        }

        public override StatType GetType
        {
            get
            {
                return this.StatType;
            }
        }

        public override float GetValue(object owner)
        {
            return Value;
        }

        public override bool Validate(Stat value)
        {
            // A null Conditions lets the modifier always apply; otherwise the stat is cast to
            // ConditionContext and the condition set must pass.
            return Conditions == null || Conditions.Apply((ConditionContext)value);
        }

        public override Conditions GetConditions
        {
            get
            {
                // Falls back to the shared EMPTY set so callers never receive null.
                return Conditions ?? global::Mech.StaticData.Conditions.EMPTY;
            }
        }
    }
}
