/*
 * Defines a predicate over a ConditionContext and a composite list that passes only when every
 * child passes.
 */
using Mech.Stats;

namespace Mech.StaticData
{
    public abstract class Condition
    {
        public abstract bool Apply(ConditionContext conditionContext);
    }

    public class Conditions : Condition
    {
        public System.Collections.Generic.List<Condition> ConditionsList = new System.Collections.Generic.List<Condition>();
        public static readonly Conditions EMPTY = new Conditions();

        /// <summary>
        /// Stops at the first failing child; a null or empty list returns true, which is why EMPTY
        /// always passes.
        /// </summary>
        public override bool Apply(ConditionContext conditionContext)
        {
            if (ConditionsList != null)
            {
                foreach (Condition condition in ConditionsList)
                {
                    if (!condition.Apply(conditionContext))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
