/*
 * Declares flat enums with no explicit values, mostly with member names built from prefixes such
 * as btn_, lbl_, grp_, pb_ and sprite_, while a few use PascalCase names. Each member therefore
 * takes its zero-based position in its own enum, and each type's default value is its first
 * member. Enum.ToString returns a member's exact spelling, case included, and Enum.Parse without
 * the ignoreCase flag needs that spelling exactly. The types share no state and call nothing. The
 * same member name in two enums gives two unrelated values, and inserting or reordering members
 * renumbers every member after the change.
 */
namespace Mech.UI.Views {
    /// <summary>
    /// Alphabetical order fixes the values here: lbl_ability_description is 0, lbl_ability_name 1
    /// and sprt_ability_icon 2.
    /// </summary>
    public enum AbilityInfoElement {
        lbl_ability_description,
        lbl_ability_name,
        sprt_ability_icon,
    }

    /// <summary>
    /// grp_rewards is 1 here but 3 in AchievementPopupElement below, so the two cannot be swapped
    /// by casting through int.
    /// </summary>
    public enum AchievementItem2DUIElement {
        grp_achievement_text,
        grp_rewards,
        lbl_description,
        lbl_name,
        lbl_new,
        lbl_state,
        lbl_unavailable,
        lbl_unavailable_ship,
    }

    public enum AchievementPopupElement {
        btn_close,
        btn_fb_brag,
        grp_fb_brag,
        grp_rewards,
        lbl_achievement_name,
    }

    public enum AchievementRankPopupElement {
        btn_close,
        lbl_credit_reward,
        lbl_rank_name,
        sprt_rank_icon,
    }

    public enum AchievementsPanelUI2DElement {
        btn_hide,
        grp_achievements_list,
        lbl_next_rank,
        lbl_rank,
        popup_achievement_type,
        sprt_rank,
    }

    /// <summary>
    /// lbl_reward_1 through lbl_reward_3 hold 3, 4 and 5 in a row, so lbl_reward_1 + i for i from 0
    /// to 2 reaches each one, but only while nothing is inserted between them.
    /// </summary>
    public enum Achievment2DUIElement {
        grp_achievement_text,
        lbl_description,
        lbl_name,
        lbl_reward_1,
        lbl_reward_2,
        lbl_reward_3,
        lbl_state,
        lbl_unavailable,
    }

    /// <summary>
    /// The tab names appear in the same order (allies, pending, requests, search) in the
    /// sprite_*_selected block (8 to 11) and the tab_ block (12 to 15), so tab_X minus 4 gives
    /// sprite_X_selected. The btn_ block is interleaved with btn_hide and btn_invite, so it has no
    /// such offset.
    /// </summary>
    public enum AlliesPanelUI2DElement {
        btn_allies,
        btn_hide,
        btn_invite,
        btn_pending,
        btn_requests,
        btn_search,
        grp_allies_list,
        input_ally_acc_id,
        sprite_allies_selected,
        sprite_pending_selected,
        sprite_requests_selected,
        sprite_search_selected,
        tab_allies,
        tab_pending,
        tab_requests,
        tab_search,
        uilist_allies,
        uilist_pending,
        uilist_requested,
    }

    /// <summary>
    /// btn_challenge comes after btn_join instead of in alphabetical place, so it is 5 and
    /// grp_galaxy is 6.
    /// </summary>
    public enum Ally2DUIElement {
        btn_accept,
        btn_cancel,
        btn_decline,
        btn_details,
        btn_join,
        btn_challenge,
        grp_galaxy,
        lbl_ally_name,
        lbl_galaxy_id,
        lbl_gw_join_penalty,
        lbl_last_login_status,
        lbl_mech_cnt,
        lbl_ship_cnt,
        sprite_faction_icon,
        texture_ally_details_avatar,
    }

    public enum BattleMechSelectionUI2DElement {
        btn_battle,
        btn_next,
        btn_previous,
        btn_withdraw,
        grp_no_fuel,
        lbl_fuel_consumption_requirement,
        subview_enemy_mech,
        subview_player_mech,
    }

    /// <summary>
    /// With a single member, Message is 0, which is also default(BlockingPopupViewElement), so an
    /// unassigned field of this type reads as Message.
    /// </summary>
    public enum BlockingPopupViewElement {
        Message,
    }

    public enum Building2DUIElement {
        btn_research_center,
        btn_select,
        lbl_lvl,
        lbl_name,
        lbl_research_points,
        lbl_ship_requirement,
        lbl_time,
        lbl_upgrade_available,
        pb_build,
        texture_ship,
    }

    public enum BuildingQueueEntryUI2DElement {
        btn_speed_up,
        grp_build_finished,
        grp_build_in_progress,
        lbl_building_lvl,
        lbl_building_name,
        lbl_ship_name,
        lbl_timer,
        pb_build,
    }

    public enum BuildingQueuePopupElement {
        btn_close,
        lbl_active_drones,
        uilist_building_queue,
    }

    public enum BulletinMsgViewElement {
        btn_battle,
        btn_view,
        lbl_message,
        lbl_name,
        lbl_planet_name,
        lbl_position,
        lbl_time,
        sprite_frame,
        texture_your_avatar,
    }

    /// <summary>
    /// Order is not alphabetical: btn_hide is 0 ahead of btn_delete_msg at 1, and grp_loading_data
    /// at 3 precedes grp_data_loaded at 4. Items keeps its capital letter, and ToString returns
    /// "Items".
    /// </summary>
    public enum BulletinUI2DElement {
        btn_hide,
        btn_delete_msg,
        btn_post_msg,
        grp_loading_data,
        grp_data_loaded,
        grp_your_entry_not_present,
        grp_your_entry_present,
        input_message,
        Items,
        lbl_current_player_message,
        lbl_current_player_name,
        lbl_current_player_planet_name,
        lbl_current_player_position,
        lbl_current_player_post_time,
        popup_planet_name,
        sprite_faction_icon,
        texture_current_player_avatar,
    }

    public enum CollectorUnderConstructionPopupViewElement {
        btn_cancel,
        btn_close,
        btn_instant_finish,
        grp_building,
        grp_upgrading,
        lbl_current_lvl,
        lbl_instant_finish_cost,
        lbl_name,
        lbl_new_lvl,
        lbl_time_remaining,
        pb_upgrade,
    }

    /// <summary>
    /// PascalCase members: Message 0, No 1, Yes 2; ToString returns them with that capitalisation.
    /// </summary>
    public enum ConfirmationPopupViewElement {
        Message,
        No,
        Yes,
    }

    public enum ConsumablesShopPopupItemElement {
        btn_purchase,
        lbl_build_cost,
        lbl_description,
        lbl_name,
        lbl_state,
        sprite_icon,
    }

    public enum ConsumablesShopPopupUI2DElement {
        btn_add_credits,
        btn_close,
        lbl_credits,
        pb_credits,
        uilist_shopitems,
    }

    public enum CreditsShopEntry2DUIElement {
        btn_purchase,
        lbl_count,
        lbl_diamond_price,
        lbl_warn_msg,
        sprite_shop_item,
    }

    public enum CreditsShopPanelUI2DElement {
        btn_add_diamonds,
        btn_close,
        lbl_credits,
        lbl_diamond_count,
        pb_credits,
        uilist_shopitems,
    }

    public enum DailyBonusDayInfoViewElement {
        lbl_count,
        lbl_day,
        panel_whole,
        sprite_cross,
        sprite_icon,
    }

    /// <summary>
    /// Because btn_close is 0 and btn_collect is 1, each grp_day_N has the value N for N from 2 to
    /// 7, for example (int)grp_day_5 == 5. This match holds only while exactly two members come
    /// before grp_day_2.
    /// </summary>
    public enum DailyRewardsPopupElement {
        btn_close,
        btn_collect,
        grp_day_2,
        grp_day_3,
        grp_day_4,
        grp_day_5,
        grp_day_6,
        grp_day_7,
    }

    public enum DamagePopupViewElement {
        lbl_damage,
    }

    /// <summary>
    /// Values follow declaration order and not the numeric suffixes: btn_purchase_110 is 1,
    /// btn_purchase_1500 2, btn_purchase_20 3, btn_purchase_50 4, btn_purchase_240 5,
    /// btn_purchase_700 6.
    /// </summary>
    public enum DiamondPurchasePopupViewElement {
        btn_close,
        btn_purchase_110,
        btn_purchase_1500,
        btn_purchase_20,
        btn_purchase_50,
        btn_purchase_240,
        btn_purchase_700,
        lbl_title,
    }

    public enum DiamondSpendConfirmPopupElement {
        btn_cancel,
        btn_continue,
        lbl_cost,
        lbl_purchase_type,
    }

    /// <summary>
    /// The six grp_ members sit together at 1 to 6, between btn_close_game at 0 and lbl_timer at 7.
    /// </summary>
    public enum DisconnectionPopupViewElement {
        btn_close_game,
        grp_acc_in_use,
        grp_acc_in_use_mobile,
        grp_acc_in_use_web_browser,
        grp_auto_reconnection_blocked,
        grp_disconnected,
        grp_reconnecting_soon,
        lbl_timer,
    }

    /// <summary>
    /// Close is 0 and Message 1; InformationPopupViewElement below has the same values under the
    /// spelling Btn_Close, so ToString differs even though the numbers match.
    /// </summary>
    public enum ErrorPopupViewElement {
        Close,
        Message,
    }

    public enum FAQPanelUI2DElement {
        btn_hide,
        lbl_answer,
        uilist_questions,
    }

    public enum FaqQuestionEntryElement {
        btn_question,
        lbl_question,
        sprite_background,
    }

    public enum FinishedShipPopupElement {
        btn_close_popup,
        lbl_reward,
    }

    public enum GalacticWarUI2DElement {
        btn_back,
        btn_bulletin,
        btn_help_galaxy_map,
        btn_log,
        btn_rankings,
        btn_war_rewards,
        grp_galactic_map,
        grp_galactic_map_hud,
        grp_not_on_planet,
        grp_whole_panel,
        lbl_galaxy_war_time_left,
        subview_galaxy_war_status,
        subview_planet_info,
        ui_gw,
    }

    /// <summary>
    /// The left and right members sit next to each other: faction_icon_right is faction_icon_left +
    /// 1 (0 and 1), pb_faction_right is pb_faction_left + 1 (7 and 8), and each right sprite is its
    /// left sprite + 2 (9 to 12).
    /// </summary>
    public enum GalaxyWarStatus2DUIElement {
        faction_icon_left,
        faction_icon_right,
        grp_whole_panel,
        lbl_allies,
        lbl_allies_controlled_planets,
        lbl_enemies,
        lbl_enemies_controlled_planets,
        pb_faction_left,
        pb_faction_right,
        sprite_faction_left_bg,
        sprite_faction_left_fg,
        sprite_faction_right_bg,
        sprite_faction_right_fg,
    }

    /// <summary>
    /// Several names are shared with GoldStorageHudUIElement at other values: grp_building is 1
    /// here and 0 there, and tutorial_arrow is 13 here and 10 there.
    /// </summary>
    public enum GoldCollectorHudUIElement {
        btn_collect,
        grp_building,
        grp_collector_build,
        grp_collector_hud,
        grp_collector_not_build,
        grp_upgrade_available,
        lbl_build,
        lbl_collected_count,
        lbl_operation_building,
        lbl_operation_upgrading,
        lbl_timer,
        pb_build,
        pb_gold_collection,
        tutorial_arrow,
    }

    public enum GoldStorageHudUIElement {
        grp_building,
        grp_gold_storage_hud,
        grp_storage_build,
        grp_storage_not_build,
        grp_upgrade_available,
        lbl_build,
        lbl_operation_building,
        lbl_operation_upgrading,
        lbl_timer,
        pb_build,
        tutorial_arrow,
    }

    public enum GuestLoginUI2DElement {
        btn_play,
    }

    /// <summary>
    /// The mech group members are not in numeric order: grp_mech_2 is 24, grp_mech_3 is 25 and
    /// grp_mech1 is 30. The group for a given mech therefore cannot be reached by adding an index
    /// to one of them.
    /// </summary>
    public enum Hangar2DUIElement {
        btn_add_diamonds,
        btn_back,
        btn_build_mech,
        btn_commit_enhance,
        btn_disassemble,
        btn_enhance_part,
        btn_enhance_pilot,
        btn_equip_item,
        btn_equip_pilot,
        btn_help_enhance,
        btn_help_hangarslot,
        btn_help_mechstats,
        btn_home,
        btn_mech_rename,
        btn_reset_elements,
        btn_select_pilot,
        btn_show_color_panel,
        grp_color,
        grp_diamonds,
        grp_enhance,
        grp_hide_content,
        grp_inv_part_selected,
        grp_inventory,
        grp_inventory_scrollbar,
        grp_mech_2,
        grp_mech_3,
        grp_mech_creation_buttons,
        grp_mech_info,
        grp_mech_part_indicators,
        grp_mech_selection,
        grp_mech1,
        grp_part_selected,
        grp_pilot_big,
        grp_pilot_chosen,
        grp_pilot_inv,
        grp_pilot_mech_stats,
        grp_pilot_not_chosen,
        grp_selected_mech_stats,
        grp_show_content,
        lbl_credits,
        lbl_diamonds,
        lbl_enhance_already_max,
        lbl_enhance_cost,
        lbl_enhance_lvl,
        lbl_enhance_next_lvl,
        lbl_enhance_part_cnt,
        lbl_enhance_pilot_cnt,
        lbl_inventory_count,
        lbl_inventory_type,
        lbl_mech_name,
        lbl_pilot_name,
        lbl_power,
        pb_enhance,
        rank_mech,
        subview_enhance_enhanced_item_info,
        subview_inventory_pilot_details,
        subview_pilot_details_big,
        subview_selected_inventory_item,
        subview_selected_item,
        texture_current_pilot,
        uilist_inventory,
    }

    public enum HelpPopupElement {
        btn_close,
    }

    public enum InformationPopupViewElement {
        Btn_Close,
        Message,
    }

    /// <summary>
    /// Members are ordered as text, not by step number, so a value rarely equals its suffix: Step_0
    /// is 0 and Step_1 is 1, but Step_10 is 2, Step_2 is 10, Step_25 is 15 and Step_8 is 20. Step
    /// numbers with no member, such as 5 or 9, cannot be reached by name or by casting the step
    /// number.
    /// </summary>
    public enum InitialTutorial2DUIElement {
        Step_0,
        Step_1,
        Step_10,
        Step_11,
        Step_12,
        Step_14,
        Step_15,
        Step_17,
        Step_18,
        Step_19,
        Step_2,
        Step_20,
        Step_21,
        Step_22,
        Step_23,
        Step_25,
        Step_3,
        Step_4,
        Step_6,
        Step_7,
        Step_8,
    }

    /// <summary>
    /// btn_next_10 is the only member, so its value is 0 and not 10.
    /// </summary>
    public enum InitialTutorialPopupViewElement {
        btn_next_10,
    }

    /// <summary>
    /// color is the first member and has no prefix, so it is 0 and also the type's default.
    /// </summary>
    public enum InventoryItemUI2DElement {
        color,
        grp_mech_part,
        grp_pilot,
        lbl_item_power,
        lbl_pilot_lvl,
        rank_item,
        sprite_item,
        sprite_pilot,
        sprite_selected_bg,
    }

    public enum InvitePanelUI2DElement {
        btn_hide,
        btn_invite_via_email,
        btn_invite_via_fb,
        btn_invite_via_kongregate,
        btn_invite_via_message,
        lbl_referrals_cnt,
        lbl_user_id,
    }

    /// <summary>
    /// Per-stat members are grouped by kind, so each stat's members are 3 apart: lbl_stat_1_type is
    /// 22 and lbl_stat_1_value is 25, while pb_stat_1_current is 29 and pb_stat_1_max_potential is
    /// 32. The skill sprites are grouped by skill instead, so sprite_skill_2_bg is
    /// sprite_skill_1_bg (37) + 3.
    /// </summary>
    public enum ItemUI2DElement {
        btn_skill_1,
        btn_skill_2,
        btn_skill_3,
        grp_mech_part,
        grp_skill_info,
        grp_pilot,
        grp_stat_1,
        grp_stat_2,
        grp_stat_3,
        grp_range,
        lbl_crit_chance,
        lbl_desc,
        lbl_desc_title,
        lbl_item_lvl,
        lbl_item_name,
        lbl_item_type,
        lbl_power,
        lbl_range_type,
        lbl_skill_ability_title,
        lbl_skill_desc,
        lbl_skill_lvl,
        lbl_skill_name,
        lbl_stat_1_type,
        lbl_stat_2_type,
        lbl_stat_3_type,
        lbl_stat_1_value,
        lbl_stat_2_value,
        lbl_stat_3_value,
        lbl_tap_skill_to_view,
        pb_stat_1_current,
        pb_stat_2_current,
        pb_stat_3_current,
        pb_stat_1_max_potential,
        pb_stat_2_max_potential,
        pb_stat_3_max_potential,
        rank_item,
        sprite_ability_icon,
        sprite_skill_1_bg,
        sprite_skill_1_icon,
        sprite_skill_1_selected,
        sprite_skill_2_bg,
        sprite_skill_2_icon,
        sprite_skill_2_selected,
        sprite_skill_3_bg,
        sprite_skill_3_icon,
        sprite_skill_3_selected,
        texture_item,
        texture_pilot,
    }

    /// <summary>
    /// PascalCase members from BackgroundNormal at 0 to Rank at 8.
    /// </summary>
    public enum ItemViewElement {
        BackgroundNormal,
        BackgroundSelected,
        BasicInfoPanel,
        ExtendedInfoLbl,
        ExtendedInfoPanel,
        Level,
        Name,
        Power,
        Rank,
    }

    public enum JoinedWarPopupElement {
        btn_close,
        btn_war_rewards,
        lbl_title,
        sprite_faction_icon,
    }

    /// <summary>
    /// lbl_rank_white is 3 and lbl_rank_yellow is 4.
    /// </summary>
    public enum LeaderboardMemberViewElement {
        btn_battle,
        lbl_faction_points,
        lbl_name,
        lbl_rank_white,
        lbl_rank_yellow,
        sprite_faction_icon,
        texture_your_avatar,
    }

    public enum LeaderboardUI2DElement {
        btn_back,
        btn_home,
        grp_your_ranking,
        Items,
        lbl_loading_leaders,
        popup_leaderboard_type,
    }

    public enum LoadingMenu2DUIElement {
        lbl_loading_text,
        lbl_tip,
        prg_loading_bar,
    }

    public enum Login2DUIElement {
        btn_back_from_acc_info,
        btn_back_from_new_acc,
        btn_create,
        btn_login,
        btn_new_account,
        btn_play,
        grp_acc_pass_inputs,
        grp_connecting_to_server,
        grp_logging_in,
        grp_new_account,
        grp_not_logged_in,
        input_acc_id,
        input_password,
        input_player_name,
        input_reffered_id,
        lbl_acc_name,
        lbl_error_msg,
        lbl_version,
    }

    /// <summary>
    /// This enum mixes lbl_test_foo (1) with PascalCase members; ToString and Enum.Parse use each
    /// spelling as written.
    /// </summary>
    public enum LoginViewElement {
        Clear,
        lbl_test_foo,
        ServerStatus,
        Start,
        UserList,
    }

    /// <summary>
    /// The grp_ members form one run from 2 (grp_achievement_rank_reward) to 17
    /// (grp_war_victory_reward). A value from 2 to 17 therefore names one of these 16 groups, and
    /// the lbl_ members follow from 18 to 25.
    /// </summary>
    public enum Mail2DUIElement {
        btn_ok,
        btn_revenge,
        grp_achievement_rank_reward,
        grp_ally_competition_reward,
        grp_base_assault_victory,
        grp_base_assaulted,
        grp_daily_reward,
        grp_fuel_gift,
        grp_message,
        grp_planet_battle_lost,
        grp_planet_battle_reward,
        grp_referral_reward,
        grp_referree_reward,
        grp_revenged,
        grp_rewards,
        grp_war_defeat_reward,
        grp_war_tie_reward,
        grp_war_victory_reward,
        lbl_btn_ok,
        lbl_btn_revenge,
        lbl_msg,
        lbl_msg_2,
        lbl_msg_planet,
        lbl_reward,
        lbl_sender,
        lbl_time_ago,
    }

    /// <summary>
    /// The referral, rewards and war members appear in the same order in three blocks: btn_ at 2 to
    /// 4, lbl_*_new at 6 to 8 and sprite_*_selected at 9 to 11. For example, btn_war + 4 is
    /// lbl_war_new and btn_war + 7 is sprite_war_selected.
    /// </summary>
    public enum MailboxPanelUI2DElement {
        btn_hide,
        btn_ok_all,
        btn_referral,
        btn_rewards,
        btn_war,
        lbl_btn_ok_all,
        lbl_referral_new,
        lbl_rewards_new,
        lbl_war_new,
        sprite_referral_selected,
        sprite_rewards_selected,
        sprite_war_selected,
        tab_messages,
        uilist_mails,
    }

    /// <summary>
    /// The per-index members run in order: btn_select_ship_1 to btn_select_ship_3 are 21 to 23,
    /// grp_gold_collector_1 to grp_gold_collector_4 are 30 to 33, and grp_gold_storage_1 to
    /// grp_gold_storage_4 are 34 to 37. The ship labels are grouped by kind, so lbl_ship_name_1 + 1
    /// is lbl_ship_name_2.
    /// </summary>
    public enum MainMenu2DUIElement {
        btn_achievements,
        btn_achievements_notification,
        btn_add_credits,
        btn_add_diamonds,
        btn_add_drone,
        btn_allies,
        btn_ally_notification,
        btn_battle,
        btn_building_info,
        btn_collect_friendship_tokens,
        btn_collect_small_tokens,
        btn_faq,
        btn_galactic_map,
        btn_help_main_menu,
        btn_invite,
        btn_join_war,
        btn_land_on_planet,
        btn_mailbox,
        btn_mech,
        btn_more_mail,
        btn_research_center,
        btn_select_ship_1,
        btn_select_ship_2,
        btn_select_ship_3,
        btn_settings,
        btn_ship,
        btn_shop,
        btn_speed_up,
        collapse_ship,
        grp_bottom,
        grp_gold_collector_1,
        grp_gold_collector_2,
        grp_gold_collector_3,
        grp_gold_collector_4,
        grp_gold_storage_1,
        grp_gold_storage_2,
        grp_gold_storage_3,
        grp_gold_storage_4,
        grp_in_war,
        grp_not_in_war,
        grp_not_on_planet,
        grp_on_planet,
        grp_right,
        grp_ship_during_upgrade,
        grp_ship_info,
        grp_ship_menu,
        grp_ship_menu_buildings,
        grp_switch_ship,
        grp_top,
        lbl_active_drones,
        lbl_add_ship_1,
        lbl_add_ship_2,
        lbl_add_ship_3,
        lbl_allies_notifications,
        lbl_build_info_cnt,
        lbl_collect_small_tokens_cnt,
        lbl_credits,
        lbl_diamonds,
        lbl_friend_points,
        lbl_friendship_tokens_cnt,
        lbl_mailbox_cnt,
        lbl_new_achievements,
        lbl_player_name,
        lbl_research_points,
        lbl_ship_index_1,
        lbl_ship_index_2,
        lbl_ship_index_3,
        lbl_ship_lvl_1,
        lbl_ship_lvl_2,
        lbl_ship_lvl_3,
        lbl_ship_name_1,
        lbl_ship_name_2,
        lbl_ship_name_3,
        lbl_ship_upgrade_in_timer,
        lbl_token_cnt,
        pb_credits,
    }

    public enum MainMenuShipMenuViewElement {
        grp_crew_quarters,
        grp_fuel_generator,
        grp_hangar,
        grp_research_center,
        grp_warehouse,
    }

    public enum Mech3DGenerationTestElement {
        btn_generate,
    }

    /// <summary>
    /// The four part slots are not contiguous: LeftArm is 10, Legs 11, RightArm 16 and Torso 20.
    /// </summary>
    public enum MechBuildElement {
        AutoBuild,
        BackBtn,
        Confirm,
        Disassemble,
        Enhance,
        ExistingMechGroup,
        InventoryCount,
        InventoryFilterGroup,
        InventoryFilterType,
        InventoryMax,
        LeftArm,
        Legs,
        MechIndex,
        NewMechGroup,
        Pilot,
        ResetAll,
        RightArm,
        SelectedItemDetails,
        ShipPowerLeftForMechConstruction,
        Stats,
        Torso,
    }

    /// <summary>
    /// Order is not alphabetical: grp_mech_destroyed is 4 and grp_mech_camera is last at 6.
    /// </summary>
    public enum MechCard2DUIElement {
        lbl_mech_name,
        pilot,
        rank_mech,
        subview_mech_stats,
        grp_mech_destroyed,
        texture_mech,
        grp_mech_camera,
    }

    /// <summary>
    /// btn_ through lbl_ members fill 0 to 9, so sprite_color_N is N + 9; for example,
    /// sprite_color_6 is 15.
    /// </summary>
    public enum MechColorViewElement {
        btn_color_continue,
        btn_color_discard,
        btn_commit_changes,
        btn_edit_palette,
        btn_hide_color_panel,
        grp_color_part_selected,
        grp_part_not_selected,
        lbl_color_cost,
        lbl_description,
        lbl_mech_part_selected,
        sprite_color_1,
        sprite_color_2,
        sprite_color_3,
        sprite_color_4,
        sprite_color_5,
        sprite_color_6,
    }

    public enum MechComponentElement {
        Name,
        PowerReq,
        Rating,
    }

    public enum MechComponentViewElement {
        Background_Normal,
        Background_Selected,
        Button,
        EmptyGroup,
        NonEmptyGroup,
        Type,
    }

    public enum MechNamePopupViewElement {
        btn_close,
        btn_rename,
        lbl_error,
        lbl_mech_name,
    }

    /// <summary>
    /// The lbl_required_ members form an alphabetical run at 12 (left_arm), 13 (legs), 14 (pilot),
    /// 15 (right_arm) and 16 (torso).
    /// </summary>
    public enum MechSelectEntry2DUIElement {
        btn_mech_select,
        btn_move_down,
        btn_move_up,
        grp_failed_requirements,
        grp_mech_built,
        grp_mech_not_built,
        grp_meets_requirement,
        lbl_mech_name,
        lbl_mech_number,
        lbl_parts_required,
        lbl_pilot_name,
        lbl_power_needed,
        lbl_required_left_arm,
        lbl_required_legs,
        lbl_required_pilot,
        lbl_required_right_arm,
        lbl_required_torso,
        mech_stats,
        texture_pilot_image,
    }

    /// <summary>
    /// lbl_battle_hp (2) and pb_battle_hp (8) sit inside the other groups, so pb_hp_current is 7
    /// but pb_hp_max_potential is 9. The dmg and spd pairs stay adjacent (5 and 6, 10 and 11).
    /// </summary>
    public enum MechStats2DUIElement {
        lbl_dmg,
        lbl_hp,
        lbl_battle_hp,
        lbl_power,
        lbl_spd,
        pb_dmg_current,
        pb_dmg_max_potential,
        pb_hp_current,
        pb_battle_hp,
        pb_hp_max_potential,
        pb_spd_current,
        pb_spd_max_potential,
    }

    /// <summary>
    /// Attack, Health and Speed each have three members, but PowerConsumption has only two. The
    /// block for Speed therefore starts at 8, not 9.
    /// </summary>
    public enum MechStatsElement {
        Attack,
        AttackCurrentSlider,
        AttackMaxPotentialSlider,
        Health,
        HealthCurrentSlider,
        HealthMaxPotentialSlider,
        PowerConsumption,
        PowerCurrentSlider,
        Speed,
        SpeedCurrentSlider,
        SpeedMaxPotentialSlider,
    }

    /// <summary>
    /// slot_selected_N is N and sprite_color_N is N + 6; for example, slot_selected_3 is 3 and
    /// sprite_color_3 is 9.
    /// </summary>
    public enum ModifyColorPalettePopupViewElement {
        btn_close,
        slot_selected_1,
        slot_selected_2,
        slot_selected_3,
        slot_selected_4,
        slot_selected_5,
        slot_selected_6,
        sprite_color_1,
        sprite_color_2,
        sprite_color_3,
        sprite_color_4,
        sprite_color_5,
        sprite_color_6,
        texture_colors,
    }

    public enum OutOfDronesPopupElement {
        btn_cancel,
        btn_continue,
        lbl_cost,
        lbl_out_of_drones_count,
    }

    public enum PartRewardPopupViewElement {
        btn_brag,
        btn_next,
        lbl_result_count,
        subview_item_card,
    }

    public enum PartsShopPanelUI2DElement {
        btn_bronze,
        btn_hide,
        btn_rare,
        btn_rare_diamond,
        btn_silver,
        btn_ultra_rare,
        lbl_inventory_space,
        lbl_large_cnt,
        lbl_rare_cnt,
        lbl_small_cnt,
        lbl_ultra_cnt,
    }

    public enum PatcherViewElement {
        Message,
        Progress,
    }

    public enum PlanetInfoViewElement {
        btn_back,
        btn_home,
        btn_help_planet,
        btn_planet_action,
        btn_planet_rewards,
        btn_rankings,
        img_planet_info,
        lbl_faction_points_to_take_over,
        lbl_left_points,
        lbl_planet_details,
        lbl_planet_name,
        lbl_planet_ownership_status,
        lbl_planet_time_left,
        lbl_right_points,
        obj_planet,
        pb_faction_left,
        pb_faction_right,
        sprite_faction_left_bg,
        sprite_faction_left_fg,
        sprite_faction_right_bg,
        sprite_faction_right_fg,
    }

    public enum PlanetResultPopupElement {
        btn_brag,
        btn_close,
        grp_attack_failed,
        grp_conquered,
        grp_defended,
        grp_lost,
        grp_rank,
        lbl_planet_name,
        lbl_protection_period,
        lbl_rank,
    }

    public enum PlanetRewardsInfoPopupElement {
        btn_close,
        grp_allies_list,
        lbl_title,
    }

    /// <summary>
    /// prg_faction_a and prg_faction_b are 5 and 6, while sprite_faction_a and sprite_faction_b
    /// come after the sprt_ members at 11 and 12.
    /// </summary>
    public enum PlanetViewElement {
        btn_select_planet,
        grp_base_planet_info,
        grp_planet_in_conflict_info,
        lbl_planet_name,
        lbl_time_left,
        prg_faction_a,
        prg_faction_b,
        sprt_planet_image,
        sprt_planet_ownership_status,
        sprt_planet_war_status,
        sprt_selected_planet_highlight,
        sprite_faction_a,
        sprite_faction_b,
    }

    /// <summary>
    /// Pairs are adjacent: the faction icons are 0 and 1, the point labels 2 and 3, the pb_ members
    /// 4 and 5, and the sprites 6 to 9.
    /// </summary>
    public enum PlanetWarStatus2DUIElement {
        faction_icon_left,
        faction_icon_right,
        lbl_allies_points,
        lbl_enemies_points,
        pb_faction_left,
        pb_faction_right,
        sprite_faction_left_bg,
        sprite_faction_left_fg,
        sprite_faction_right_bg,
        sprite_faction_right_fg,
    }

    /// <summary>
    /// sprt_ability_N is N - 1, from 0 for sprt_ability_1 to 3 for sprt_ability_4.
    /// </summary>
    public enum PlayerAbilitiesViewElement {
        sprt_ability_1,
        sprt_ability_2,
        sprt_ability_3,
        sprt_ability_4,
    }

    /// <summary>
    /// The same ability names as in PlayerAbilitiesViewElement have other values here:
    /// sprt_ability_N is N + 5, so sprt_ability_1 is 6 and sprt_ability_4 is 9.
    /// </summary>
    public enum PlayerBattleInfoElement {
        lbl_focus_info,
        lbl_health_info,
        lbl_name,
        prg_focus,
        prg_health,
        sprite_pilot,
        sprt_ability_1,
        sprt_ability_2,
        sprt_ability_3,
        sprt_ability_4,
        sprt_faction_icon,
    }

    /// <summary>
    /// Many names match Ally2DUIElement, but their values differ: grp_galaxy is 5 here and 6 there,
    /// while lbl_ally_name happens to be 7 in both.
    /// </summary>
    public enum PlayerDetailsPopupElement {
        btn_back,
        btn_join,
        btn_next,
        btn_previous,
        grp_details_loaded,
        grp_galaxy,
        grp_loading_details,
        lbl_ally_name,
        lbl_galaxy_id,
        lbl_gw_join_penalty,
        lbl_last_login_status,
        lbl_mech_cnt,
        lbl_mech_number,
        lbl_ship_cnt,
        lbl_ship_number,
        sprite_faction_icon,
        subview_ally2d_detail,
        subview_mech_card,
        texture_ally_details_avatar,
    }

    public enum PowerUpElement {
        btn_slot,
        lbl_cnt,
        sprite_consumable_icon,
        sprite_selected,
    }

    /// <summary>
    /// slot_1 and slot_2 are 3 and 4, and uilist_powerups is 5.
    /// </summary>
    public enum PowerupSelectorElement {
        btn_buy_power_ups,
        btn_close_powerup_chooser,
        grp_power_up_list,
        slot_1,
        slot_2,
        uilist_powerups,
    }
}
