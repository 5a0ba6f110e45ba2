namespace Mech.Config
{
    /// <summary>
    /// The keys of the client config the server sends in SM_INIT's JSON. Keys are matched by name,
    /// case-sensitively, so the names must stay as they are; ClientConfigManager.Deserialize gives
    /// each key's value type.
    /// </summary>
    public enum ClientConfigKey
    {
        // int
        EXAMPLE_INT_VALUE,
        PLANET_POINTS_TO_CONQUER,
        PLANET_POINTS_TO_CONQUER_HQ,
        DIAMOND_SPEED_UP_MINS,
        MATCHING_SHUFFLE_COST,
        CLIENT_ASSETBUNDLE_PATCH_VERSION,
        SHOP_PREMIUM_DIAMOND_COST,
        DEFENDED_PLANET_NEUTRALIZATION_TIME_HOURS,
        CONQUERED_PLANET_NEUTRALIZATION_TIME_HOURS,
        MECH_FIGHT_COST_FUEL,
        MECH_PART_PAINT_COST_DIAMONDS,
        ENHANCEMENT_COST_PER_SACRIFICED_ITEM,
        TECHNOLOGY_RESET_COST_DIAMONDS,
        REFUEL_DIAMOND_COST,
        ACCURACY_ACE_CREDIT_REWARD,
        ACCURACY_GREAT_CREDIT_REWARD,
        ACCURACY_GOOD_CREDIT_REWARD,
        ACCURACY_POOR_CREDIT_REWARD,
        ACCURACY_BAD_CREDIT_REWARD,
        DIAMONDS_REWARD_PER_SHIP_LVL,
        SECOND_SHIP_COST_GOLD,
        THIRD_SHIP_COST_GOLD,
        SECOND_SHIP_COST_DIAMONDS,
        THIRD_SHIP_COST_DIAMONDS,
        SHIP_MAX_ADDITIONAL_DRONES,
        FB_FUEL_GIFT_AMOUNT,
        FB_FUEL_GIFT_EXPIRE_HOURS,
        // string
        EXAMPLE_STRING_VALUE,
        MECH_NAME,
        URL_FOR_PATCH,
        GOOGLE_IAB_KEY,
        // list of int
        EXAMPLE_LIST_INT_VALUE,
        MECH_COLOR_PALETTE,
        // list of string
        EXAMPLE_LIST_STRING_VALUE,
        // float
        EFF_RATING_ENCH_MOD
    }
}
