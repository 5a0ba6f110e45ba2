/*
 * Passes only when the context's DISTANCE value equals the configured Range under Equals.
 */
using Mech.Stats;

namespace Mech.StaticData
{
    public class DistanceCondition : Condition
    {
        public DistanceRange Range;

        public override bool Apply(ConditionContext conditionContext)
        {
            return conditionContext.getValue(ConditionKey.DISTANCE).Equals(Range);
        }
    }
}
