/*
 * Declares the int-keyed table of active skill templates and one template per skill level, whose
 * Name and Description return localization keys rather than text.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class ActiveSkillData
	{
		public Dictionary<int, ActiveSkillTemplate> SkillList = new Dictionary<int, ActiveSkillTemplate>();
	}
	
	public class ActiveSkillTemplate : SkillTemplate
	{
		public int FocusCost;
		
		public string AnimationEffect;
		
		public SkillTargeting AnimationTarget;
		
		public VisualEffect VisualEffect;
		
		public string Icon;
		
		public SkillType SkillType;
		
		public List<Effects> EffectsList = new List<Effects>();
		
		public override string Name
		{
			get
			{
				// SkillId 5 at Lvl 2 gives SKILL_ACTIVE_NAME_5_2.
				return string.Format("SKILL_ACTIVE_NAME_{0}_{1}", this.SkillId, this.Lvl);
			}
		}
		
		public override string Description
		{
			get
			{
				return string.Format("SKILL_ACTIVE_DESC_{0}_{1}", this.SkillId, this.Lvl);
			}
		}
		
	}
}
