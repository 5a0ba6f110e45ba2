/*
 * Achievement template subtype that adds no members of its own.
 */
using Mech.Battle;

namespace Mech.StaticData
{
	public class WinStreakAchievement : AchievementTemplate
	{
		
	}
}
