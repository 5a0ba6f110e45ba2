/*
 * Names 25 battle UI elements from 0 to 24 in alphabetical order by prefix. The values are
 * explicit, so appended members take 25 onward.
 */
namespace Mech.UI.Views
{
    public enum PvPBattleUI2DElement
    {
        btn_brag = 0,
        btn_continue = 1,
        btn_galaxy_map = 2,
        btn_go_to_next_battle = 3,
        btn_home = 4,
        /// <summary>
        /// Ability info groups 1 to 4 hold values 5 to 8, so ability k maps to 4 + k;
        /// grp_ability_info_3 is 7.
        /// </summary>
        grp_ability_info_1 = 5,
        grp_ability_info_2 = 6,
        grp_ability_info_3 = 7,
        grp_ability_info_4 = 8,
        grp_battle_info = 9,
        grp_bonus_info = 10,
        grp_end_battle_result = 11,
        grp_end_round_result = 12,
        grp_planet_status = 13,
        grp_reward_info = 14,
        grp_rewards = 15,
        grp_round_info = 16,
        lbl_accuracy_bonus = 17,
        lbl_accuracy_values = 18,
        lbl_battle_won_result = 19,
        lbl_round_info = 20,
        lbl_round_won_result = 21,
        subview_enemy_info = 22,
        subview_player_info = 23,
        subview_skill_panel = 24,
    }
}
