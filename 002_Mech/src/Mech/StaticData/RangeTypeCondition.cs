/*
 * Passes only when the ITEM_TEMPLATE value is a MechPartTemplate whose RangeType equals Type; null
 * or any other type fails.
 */
using Mech.Stats;

namespace Mech.StaticData
{
    public class RangeTypeCondition : Condition
    {
        public RangeType Type;

        public override bool Apply(ConditionContext conditionContext)
        {
            object value = conditionContext.getValue(ConditionKey.ITEM_TEMPLATE);
            return value is MechPartTemplate && ((MechPartTemplate)value).RangeType == Type;
        }
    }
}
