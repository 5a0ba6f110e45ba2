/// <summary>
/// Holds string constants naming view assets, each a "Folder/AssetName" path, grouped by comments
/// into screens, battle popups, shared views, modals and help popups. Callers use only the string
/// values; the class has no state or behaviour.
/// </summary>
public class Views2D 
{    
    // main menu
    public const string MAIN_MENU               = "MainMenu/MainMenuUI2D";
    public const string ALLY_ENTRY_VIEW         = "MainMenu/AllyEntry";
    public const string ALLIES_PANEL_VIEW       = "MainMenu/AlliesPanelUI2D";
    public const string MAIL_ENTRY_VIEW         = "MainMenu/MailEntry";
    public const string TECHNOLOGY_VIEW         = "MainMenu/RcTechnologyEntry";
    
    public const string ACHIEVEMENT_ITEM_VIEW   = "MainMenu/AchievementItem";
    public const string ACHIEVEMENTS_PANEL_VIEW = "MainMenu/AchievementsPanelUI2D";
    public const string INVITE_PANEL_VIEW       = "MainMenu/InvitePanelUI2D";
    public const string MAILBOX_PANEL_VIEW      = "MainMenu/MailboxPanelUI2D";
    public const string RESEARCH_CENTER_PANEL_VIEW = "MainMenu/ResearchCenterPanelUI2D";
    public const string SETTINGS_PANEL_VIEW     = "MainMenu/SettingsPanelUI2D";
    
    public const string FAQ_PANEL_VIEW 			= "MainMenu/FAQPanelUI2D";
    public const string FAQ_QUESTION_ENTRY 		= "MainMenu/FaqQuestionEntry";
    
    
    // shop view
    public const string SHOP_PANEL_VIEW = "Shop/ShopPanelUI2D";
    public const string PARTS_SHOP_PANEL_VIEW = "Shop/PartsShopPanelUI2D";
    public const string CONSUMABLES_SHOP = "Shop/ConsumablesShopPanelUI2D";
    public const string CONSUMABLES_SHOP_ENTRY_VIEW = "Shop/ConsumablesShopPopupItem";
    
    public const string CREDITS_SHOP_PANEL = "Shop/CreditsShopPanelUI2D";
    public const string CREDITS_SHOP_ENTRY_VIEW = "Shop/CreditsShopItem";

    public const string RESOURCES_SHOP_PANEL = "Shop/ResourcesShopPanelUI2D";

    // galactic war
    public const string BULLETIN_PANEL                    = "GalacticWar/BulletinPanelUI2D";
    public const string GALACTIC_WAR_MENU                 = "GalacticWar/GalacticWarUI2D";
    public const string GALACTIC_WAR_PLANET               = "GalacticWar/Planet";
    public const string BULLETIN_MSG_ENTRY                = "GalacticWar/BulletinMsg";

    // leader board
    public const string LEADERBOARD_UI_MENU     = "LeaderBoard/LeaderBoardUI2D";
    public const string LEADERBOARD_MEMBER_INFO = "LeaderBoard/LeaderboardMemberInfo";
    
    // Hangar
    public const string HANGAR                 = "Hangar/HangarUI2D";
    public const string INVENTORY_ITEM_VIEW    = "Hangar/InventoryItemEntry";

    // Battle Detailed Popups
    public const string DAMAGE_POPUP           = "Battle/DamagePopup";
    public const string CRITICAL_DAMAGE_POPUP  = "Battle/CriticalDamagePopup";
    public const string MISSED_DAMAGE_POPUP    = "Battle/MissedDamagePopup";
    public const string OUT_OF_RANGE_DAMAGE_POPUP = "Battle/OutOfRangeDamagePopup";
    public const string EVADED_DAMAGE_POPUP    = "Battle/EvadedDamagePopup";
    public const string SKILL_CAST_POPUP       = "Battle/SkillCastPopup";
    public const string CROSSHAIR_DAMAGE_POPUP = "Battle/CrosshairDmgPopup";
    public const string SKILL_EFF_DMG_POPUP    = "Battle/SkillEffectDmgPopup";
    public const string SKILL_EFF_EXTRA_HIT_POPUP = "Battle/SkillEffectExtraHitPopup";
    public const string SKILL_EFF_HEAL_POPUP = "Battle/SkillEffectHealPopup";
    public const string SKILL_EFF_FOCUS_DMG_POPUP = "Battle/SkillEffectFocusDmgPopup";

    // Battle Scene
    public const string PVP_BATTLE_VIEW        = "Battle/PvPBattleUI2D";

    // Login Scene
    public const string LOGIN                  = "Login/LoginUI2D";
    public const string GUEST_LOGIN            = "Login/GuestLoginUI2D";

    /// <summary>
    /// Listed after the login views, though its path is in the GalacticWar folder.
    /// </summary>
    public const string OPPONENT_MATCHING_VIEW = "GalacticWar/OpponentMatchingUI2D";

    /// <summary>
    /// Its asset is in the Battle folder, although it is declared beside the login and matching
    /// constants.
    /// </summary>
    public const string BATTLE_MECH_SELECTION_VIEW = "Battle/BattleMechSelectionUI2D";
    
    // Loading Scene
    public const string LOADING_MENU        = "LoadingBar/LoadingMenu";
    
    // Common Views
    public const string SKILL_SLOT_VIEW = "Battle/SkillSlot"; // Skill that I will place on my mech
    public const string CONSUMABLE_SLOT_VIEW = "Misc/ConsumableSlot"; // Consumable item for battle.
    public const string BUILDING_QUEUE_ENTRY_VIEW = "Misc/BuildingQueueEntry";
    
    // Modals
    public const string POPUP_SHOP_CONFIRM      = "Popups/ShopConfirmPopup";
    public const string POPUP_MECH_NAME         = "Popups/MechNamePopup";
    public const string POPUP_DISCONNECTED      = "Popups/DisconnectionPopupView";
    public const string POPUP_DIAMOND_PURCHASE  = "Popups/DiamondPurchasePopup";
    public const string POPUP_DIAMOND_PURCHASE_KONG = "Popups/DiamondPurchaseKongregatePopup";
    public const string POPUP_JOINED_WAR        = "Popups/JoinedWarPopup";
    public const string POPUP_WAR_REWARDS       = "Popups/WarRewardsInfoPopup";
    /// <summary>
    /// The name keeps this mixed case, so callers must use POPUP_Planet_REWARDS exactly.
    /// </summary>
    public const string POPUP_Planet_REWARDS    = "Popups/PlanetRewardsInfoPopup";
    public const string POPUP_PLANET_RESULT     = "Popups/PlanetResultPopup";
    public const string POPUP_WAR_RESULT        = "Popups/WarResultPopup";
    public const string POPUP_DIAMOND_USE_CONFIRM = "Popups/DiamondSpendConfirmationPopup";
    public const string POPUP_ACHIEVEMENT       = "Popups/AchievementPopup";
    public const string POPUP_ACHIEVEMENT_RANK  = "Popups/AchievementRankPopup";
    public const string POPUP_OUT_OF_DRONES     = "Popups/OutOfDronesPopup";
    public const string POPUP_FINISHED_SHIP     = "Popups/FinishedShipPopup";
    public const string POPUP_MODIFY_COLOR_PALETTE = "Popups/ModifyColorPalettePopup";
    public const string POPUP_DAILY_REWARDS = "Popups/DailyRewardsPopup";
    public const string POPUP_PLAYER_DETAILS = "Popups/PlayerDetailsPopup";
    public const string POPUP_PARTS_REWARD = "Popups/PartRewardPopup";
    public const string POPUP_SHIP_FACILITY_DETAILS = "Popups/ShipFacilityDetailsPopup";
    public const string POPUP_BUILDING_QUEUE = "Popups/BuildingQueuePopup";

    /// <summary>
    /// The help popups carry the POPUP_ prefix, but their paths are in the Help folder rather than
    /// Popups.
    /// </summary>
    public const string POPUP_HELP_MAIN_MENU = "Help/HelpMainMenuPopup";
    public const string POPUP_HELP_GALAXY = "Help/HelpGalaxyPopup";
    public const string POPUP_HELP_PLANET = "Help/HelpPlanetPopup";
    public const string POPUP_HELP_HANGAR_SEL = "Help/HelpHangarSlotsPopup";
    public const string POPUP_HELP_HANGAR = "Help/HelpHangarMenuPopup";
    public const string POPUP_HELP_ENHANCE = "Help/HelpEnhancementPopup";
}
