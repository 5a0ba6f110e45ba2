/*
 * Declares the int-keyed passive skill table and a per-level template holding an icon name and
 * stat modifiers, with localization keys built from SkillId and Lvl.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class PassiveSkillData
	{
		public Dictionary<int, PassiveSkillTemplate> SkillList = new Dictionary<int, PassiveSkillTemplate>();
	}

	public class PassiveSkillTemplate : SkillTemplate
	{
		public string IconName;

		public StatModifiers StatModifiers = new StatModifiers();

		public override string Name
		{
			get
			{
				// SkillId 3 at Lvl 1 gives SKILL_PASSIVE_NAME_3_1.
				return string.Format("SKILL_PASSIVE_NAME_{0}_{1}", this.SkillId, this.Lvl);
			}
		}

		public override string Description
		{
			get
			{
				return string.Format("SKILL_PASSIVE_DESC_{0}_{1}", this.SkillId, this.Lvl);
			}
		}
	}
}
