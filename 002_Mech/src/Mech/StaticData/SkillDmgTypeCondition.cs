/*
 * Passes the condition only when the context's SKILL_DMG_TYPE value equals the configured Type
 * field.
 */
using Mech.Stats;

namespace Mech.StaticData
{
	public class SkillDmgTypeCondition : Condition
	{
		public SkillDmgType Type;

		public SkillDmgTypeCondition ()
		{
		}

		public override bool Apply (ConditionContext conditionContext)
		{
			return Type.Equals (conditionContext.getValue (ConditionKey.SKILL_DMG_TYPE));
		}
	}
}
