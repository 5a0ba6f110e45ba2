/*
 * Picks a skill type's color scheme key; supportive skills use SKILL_HEAL and types other than the
 * three listed get SKILL_INACTIVE.
 */
namespace Mech.StaticData {
	public static class SkillTypeHelper {
		public static string GetColorScheme(this SkillType skillType) {
			switch(skillType) {
				case SkillType.DEBUFF:
					return "SKILL_DEBUFF";
				case SkillType.OFFENSIVE:
					return "SKILL_OFFENSIVE";
				case SkillType.SUPPORTIVE:
					return "SKILL_HEAL";
			}
			return "SKILL_INACTIVE";
		}
	}
}
