/*
 * Skill roles: offensive, supportive or debuff.
 */
namespace Mech.StaticData
{
	public enum SkillType
	{
		OFFENSIVE,
		SUPPORTIVE,
		DEBUFF
	}
}
