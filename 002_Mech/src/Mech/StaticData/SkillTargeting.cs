/*
 * Whom a skill targets: its user or the enemy.
 */
namespace Mech.StaticData
{
	public enum SkillTargeting
	{
		SELF,
		ENEMY
	}
}
