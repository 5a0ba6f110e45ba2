/*
 * Numbers the 36 pre-battle screen elements from 0 to 35 in alphabetical name order, grouped by
 * prefixes such as btn_, grp_ and lbl_. Each value is explicit, so a new member needs a fresh
 * number such as 36. Reusing a number makes two names share one value. C# allows that in the enum,
 * but the two names can then not both be used as case labels in one switch.
 */
namespace Mech.UI.Views
{
    public enum PreBattle2DUIElement
    {
        btn_add_credits = 0,
        btn_add_diamonds = 1,
        btn_add_fuel = 2,
        btn_back = 3,
        btn_engage = 4,
        btn_home = 5,
        btn_next_enemy_mech = 6,
        btn_previous_enemy_mech = 7,
        btn_shuffle = 8,
        grp_base_assault = 9,
        grp_battle_type = 10,
        grp_diamonds = 11,
        grp_enemy_matched = 12,
        grp_rewards = 13,
        grp_skirmish = 14,
        lbl_credits = 15,
        lbl_diamonds = 16,
        lbl_enemy_mech_number = 17,
        lbl_enemy_mechs_performance = 18,
        lbl_enemy_name = 19,
        lbl_enemy_ranking = 20,
        lbl_fuel = 21,
        lbl_player_mechs_performance = 22,
        lbl_player_name = 23,
        lbl_ranking = 24,
        lbl_reward_credits = 25,
        lbl_reward_faction_points = 26,
        lbl_reward_large_tokens = 27,
        lbl_shuffle_cost = 28,
        lbl_winstreak = 29,
        pb_credits = 30,
        pb_fuel = 31,
        subview_enemy_mech = 32,
        subview_powerup_selection = 33,
        texture_avatar_image = 34,
        texture_enemy_avatar_image = 35,
    }
}
