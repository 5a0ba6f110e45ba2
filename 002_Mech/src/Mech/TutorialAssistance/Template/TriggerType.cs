/*
 * Events that can trigger tutorial assistance. NONE is value 0, so each event is numbered one
 * higher than the condition kind it parallels.
 */
namespace Mech.TutorialAssistance.Template
{
	public enum TriggerType
	{
		NONE,
		BASE_ASSAULT_BATTLE,
		BUILDING_MECH,
		ASSEMBLED_MECH,
		GOT_PILOT,
		EQUIP_PILOT,
		PARTS_STORAGE_SPACE_CHNAGE,
		STORAGES_FREE_SPACE_CHANGE,
		POWER_REAMING_CHANGE,
		COMPLETED_ACHIEVEMENT,
		MEDALS_COUNT_CHANGED,
		COLLECTORS_COUNT_CHANGED,
		SHIP_LVL_CHANGED,
		DEFEATED,
		OPENED_PARTS_SHOP,
		OPENED_OPPONENT_MATCHING,
	}
}
