/*
 * Empty AchievementTemplate subclass, distinguished only by its type.
 */
using Mech.StaticData;
namespace Mech.StaticData
{

	public class BuyShipAchievement : AchievementTemplate
	{
	}
}
