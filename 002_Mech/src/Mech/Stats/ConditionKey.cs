/*
 * Keys naming what a stat condition checks: distance, item template or skill damage type.
 */
namespace Mech.Stats
{
	public enum ConditionKey
	{
		DISTANCE,
		ITEM_TEMPLATE,
		SKILL_DMG_TYPE
	}
}
