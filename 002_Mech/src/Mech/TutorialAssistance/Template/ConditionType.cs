/*
 * Condition kinds checked for tutorial assistance, covering battles, mechs, pilots, storage,
 * achievements and building levels.
 */
namespace Mech.TutorialAssistance.Template
{
	public enum ConditionType
	{
		BASE_ASSAULT_BATTLE,
		BUILDING_MECH,
		ASSEMBLED_MECH,
		GOT_PILOT_WITH_RANK,
		EQUIP_PILOT_WITH_RANK,
		PARTS_STORAGE_SPACE_LEFT,
		STORAGES_FREE_SPACE,
		POWER_REAMING,
		COMPLETED_ACHIEVEMENT_ID,
		MEDALS_COUNT,
		COLLECTORS_COUNT,
		UPGRADED_SHIP_TO_LVL,
		LOSE_STREAK,
		IN_PARTS_SHOP,
		IN_OPPONENT_MATCHING,

		/// <summary>
		/// From RND_CHANCE_PER (value 15) on, members have no counterpart in TriggerType, whose
		/// events follow the order of the members above.
		/// </summary>
		RND_CHANCE_PER,
		SELECTED_POWERUPS,
		MECHS_COUNT,
		MIN_WH_LVL,
		MIN_HANGAR_LVL,
		MIN_CREW_Q_LVL,
		MIN_FUEL_G_LVL,
		MIN_STORAGE_LVL,
	}
}
