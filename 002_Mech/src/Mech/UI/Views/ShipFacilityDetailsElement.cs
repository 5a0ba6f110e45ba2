/*
 * Ship facility detail elements 0 to 46, alphabetical with explicit values. The stat and arrow
 * members come in four numbered rows, 0 to 3, and each block is consecutive.
 */
namespace Mech.UI.Views
{
    public enum ShipFacilityDetailsElement
    {
        btn_close = 0,
        btn_credits_build = 1,
        btn_diamonds_build = 2,
        btn_diamonds_speedup = 3,
        grp_arrows = 4,
        grp_build_in_progress = 5,
        grp_build_time = 6,
        grp_current_lvl_stats = 7,
        grp_idle = 8,
        grp_next_lvl_stats = 9,
        lbl_build_time = 10,
        lbl_build_time_name = 11,
        lbl_building_upgrading = 12,
        lbl_credits_build_cost = 13,
        lbl_description = 14,
        lbl_diamond_build_cost = 15,
        lbl_diamond_speed_up_cost = 16,
        lbl_lvl = 17,
        lbl_max_lvl = 18,
        lbl_name = 19,
        lbl_required_ship_lvl = 20,
        /// <summary>
        /// Each row block runs in order, so row i is current value 21 + i, name 25 + i, next value
        /// 29 + i and arrow 35 + i; row 2 gives 23, 27, 31 and 37.
        /// </summary>
        lbl_stat_current_value_0 = 21,
        lbl_stat_current_value_1 = 22,
        lbl_stat_current_value_2 = 23,
        lbl_stat_current_value_3 = 24,
        lbl_stat_name_0 = 25,
        lbl_stat_name_1 = 26,
        lbl_stat_name_2 = 27,
        lbl_stat_name_3 = 28,
        lbl_stat_next_value_0 = 29,
        lbl_stat_next_value_1 = 30,
        lbl_stat_next_value_2 = 31,
        lbl_stat_next_value_3 = 32,
        lbl_time_remaining = 33,
        pb_upgrade = 34,
        sprite_arrow_0 = 35,
        sprite_arrow_1 = 36,
        sprite_arrow_2 = 37,
        sprite_arrow_3 = 38,
        sprite_collector = 39,
        sprite_crew_quarter = 40,
        sprite_fuel_generator = 41,
        sprite_hangar = 42,
        sprite_research_center = 43,
        sprite_ship = 44,
        sprite_storage = 45,
        sprite_warehouse = 46,
    }
}
