/*
 * Maps each ConditionType to the TriggerType whose firing re-evaluates it. Types mapped to NONE
 * are state checks with no event of their own. None of the service's listeners fire NONE, so such
 * conditions only take part when their case is checked for another trigger. An unmapped type
 * throws ArgumentOutOfRangeException, so a new ConditionType needs a case here as well as in
 * ConditionTemplate.CheckCondition.
 */
using System;

namespace Mech.TutorialAssistance.Template
{
	public static class TutorialAssistanceExtensions
	{
		public static TriggerType GetTriggerType(this ConditionType cond)
		{
			switch (cond)
			{
				case ConditionType.BASE_ASSAULT_BATTLE:
					return TriggerType.BASE_ASSAULT_BATTLE;
				case ConditionType.BUILDING_MECH:
					return TriggerType.BUILDING_MECH;
				case ConditionType.ASSEMBLED_MECH:
					return TriggerType.ASSEMBLED_MECH;
				case ConditionType.GOT_PILOT_WITH_RANK:
					return TriggerType.GOT_PILOT;
				case ConditionType.EQUIP_PILOT_WITH_RANK:
					return TriggerType.EQUIP_PILOT;
				case ConditionType.PARTS_STORAGE_SPACE_LEFT:
					return TriggerType.PARTS_STORAGE_SPACE_CHNAGE;
				case ConditionType.STORAGES_FREE_SPACE:
					return TriggerType.STORAGES_FREE_SPACE_CHANGE;
				case ConditionType.POWER_REAMING:
					return TriggerType.POWER_REAMING_CHANGE;
				case ConditionType.COMPLETED_ACHIEVEMENT_ID:
					return TriggerType.COMPLETED_ACHIEVEMENT;
				case ConditionType.MEDALS_COUNT:
					return TriggerType.MEDALS_COUNT_CHANGED;
				case ConditionType.COLLECTORS_COUNT:
					return TriggerType.COLLECTORS_COUNT_CHANGED;
				case ConditionType.UPGRADED_SHIP_TO_LVL:
					return TriggerType.SHIP_LVL_CHANGED;
				// A lose streak is checked again after each defeat.
				case ConditionType.LOSE_STREAK:
					return TriggerType.DEFEATED;
				case ConditionType.IN_PARTS_SHOP:
					return TriggerType.OPENED_PARTS_SHOP;
				case ConditionType.IN_OPPONENT_MATCHING:
					return TriggerType.OPENED_OPPONENT_MATCHING;
				case ConditionType.RND_CHANCE_PER:
				case ConditionType.SELECTED_POWERUPS:
				case ConditionType.MECHS_COUNT:
				case ConditionType.MIN_WH_LVL:
				case ConditionType.MIN_HANGAR_LVL:
				case ConditionType.MIN_CREW_Q_LVL:
				case ConditionType.MIN_FUEL_G_LVL:
				case ConditionType.MIN_STORAGE_LVL:
					return TriggerType.NONE;
				default:
					throw new ArgumentOutOfRangeException(cond.ToString());
			}
		}
	}
}
