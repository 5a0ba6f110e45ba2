/*
 * Stat identifiers: part stats come first, then ship stats with the SHIP_ prefix.
 */
namespace Mech.StaticData
{
    public enum StatType
    {
        POWER_REQ,
        MAX_HP,
        SPEED,
        HITS_PER_ATTACK,
        DMG_PER_HIT,
        PUSH_BACK_PER_HIT,
        CRIT_CHANCE,
        CRIT_DMG_MUL,
        ACCURACY,
        RANGE_EFF,
        EVADE,
        DMG_ABSORB_PER,
        FOCUS_GAIN_PER_TURN,
        FOCUS_NEUTRALIZED_PER_TURN,
		/// <summary>
		/// Ship stats start here at value 14, after the 14 part stats above.
		/// </summary>
		SHIP_GOLD_PRODUCTION,
		SHIP_BUILDING_TIME,
		SHIP_FUEL_REGEN,
		SHIP_FOCUS_REGEN
	}
}
