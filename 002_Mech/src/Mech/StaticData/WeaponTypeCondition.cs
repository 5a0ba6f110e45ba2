/*
 * Holds only when the context's ITEM_TEMPLATE value is an ArmMechPartTemplate whose WeaponType
 * equals Type; any other value, including null, fails.
 */
using System;
using Mech.Stats;

namespace Mech.StaticData {
public class WeaponTypeCondition : Condition
{
    public			WeaponType Type;
    
    public override bool Apply(ConditionContext conditionContext) {
        object templateObj = conditionContext.getValue(ConditionKey.ITEM_TEMPLATE);
        return (templateObj is ArmMechPartTemplate && ((ArmMechPartTemplate)templateObj).WeaponType == Type);
    }
}

}
