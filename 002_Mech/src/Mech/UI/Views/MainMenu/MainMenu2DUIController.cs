/*
 * Drives the 2D main-menu screen: it shows the player's resources, token and notification
 * counters, ship slots and galactic-war state, and routes button presses to panels, popups, scene
 * switches and server requests. InitializeController registers the gold collector, gold storage
 * and ship-menu sub-views, and hooks every side panel's disable event back to the default menu.
 * OnEnabled builds a fresh MainMenuPanelsController, binds the buttons, draws the whole UI once
 * and then subscribes to GlobalEventDispatcher. OnDisabled removes those same handlers and hides
 * all panels. Every displayed value is read from GameContainer.Player at refresh time, either
 * through UpdateUI on player, ship and achievement events or through the smaller OnTick subset.
 */
using System;
using Assets.Scripts.Mech.Model.Galaxy;
using MilaDex.Toolbox.Util;
using Mech.Achievements;
using Mech.Analytics;
using Mech.Facebook;
using Mech.GameData;
using Mech.GameData.Manager;
using Mech.GameState;
using Mech.Model.Allies;
using Mech.Model.Galaxy;
using Mech.Model.Player;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.SceneControllers;
using Mech.SocialPlatforms;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.UI.Views.MainMenu;
using Mech.UI.Views.MainMenu.FAQ;
using Mech.UI.Views.MainMenu.Invite;
using Mech.UI.Views.MainMenu.Mailbox;
using Mech.UI.Views.MainMenu.Settings;
using Mech.UI.Views.MainMenu.Shop;
using Mech.UI.Views.Misc.Help;
using Mech.Util;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.UI;
using Toolbox.Unity;
using Toolbox.Util;
using ToolboxScripts.UI;
using UnityEngine;

namespace Mech.UI.Views.MainMenu
{
    public class MainMenu2DUIController : ViewController
    {
        /// <summary>
        /// Format for the credits label, with current value first and capacity second; 250 credits
        /// of 1000 capacity renders "250/1000".
        /// </summary>
        private const string CURRENT_MAX = "{0}/{1}";

        #region References

        [Inject]
        private Connection connection;

        [Inject]
        private ShipDataManager shipDataManager;

        [Inject]
        private MechPopupService popupService;

        [Inject]
        private MechGuiService mechGuiService;

        [Inject]
        private ShipResourceService shipResourceService;

        [Inject]
        private GlobalEventDispatcher globalEventDispatcher;

        [Inject]
        private StaticDataLoader staticDataLoader;

        [Inject]
        private StaticDataHelper staticDataHelper;

        [Inject]
        private MechScenesManager mechScenesManager;

        [Inject]
        private GalacticWarService galacticWarService;

        [Inject]
        private PlayerProfileService playerProfileService;

        [Inject]
        private AchievementService achievementService;

        [Inject]
        private BrowserService browserService;

        /// <summary>
        /// The four collector HUDs and the four storage HUDs below are separate injected instances
        /// that get indices 0–3 in RegisterSubViewControllers. GoldCollectorHud and the
        /// tutorial-arrow switches use the same index-to-field mapping.
        /// </summary>
        [Inject]
        private GoldCollectorHud2DUIController goldCollectorHUD1;

        [Inject]
        private GoldCollectorHud2DUIController goldCollectorHUD2;

        [Inject]
        private GoldCollectorHud2DUIController goldCollectorHUD3;

        [Inject]
        private GoldCollectorHud2DUIController goldCollectorHUD4;

        [Inject]
        private GoldStorageHud2DUIController goldStorageHUD1;

        [Inject]
        private GoldStorageHud2DUIController goldStorageHUD2;

        [Inject]
        private GoldStorageHud2DUIController goldStorageHUD3;

        [Inject]
        private GoldStorageHud2DUIController goldStorageHUD4;

        [Inject]
        private MainMenuShipMenuController mainMenuShipMenuController;

        [Inject]
        private CreditsShopPanelUI2DController _creditsShopPanelUi2DController;

        [Inject]
        private TaskManager taskManager;

        [Inject]
        private FacebookService facebookService;

        [Inject]
        private FacebookService fbService;

        [Inject]
        private MechAnalyticsService analyticsService;

        [Inject]
        private MonoBehaviourWrapper monoBehaviourWrapper;

        [Inject]
        private ResearchCenter2DUIController researchCenterController;

        [Inject]
        private MailboxPanel2DUIController mailboxPanelController;

        [Inject]
        private AchievementsPanelUI2DController achievementPanelController;

        [Inject]
        private AlliesPanel2DUIController alliesPanelControoler;

        [Inject]
        private SettingsPanelUI2DController settingsPanelController;

        [Inject]
        private FAQPanelUI2DController faqPanelController;

        [Inject]
        private InvitePanel2DUIController invitePanelController;

        [Inject]
        private ShopPanelUI2DController shopPanelController;

        #endregion

        #region Variables

        /// <summary>
        /// Recreated on every OnEnabled and bound to the current UIView. Panel navigation and
        /// OnDisabled/ClearControllerState both go through this instance.
        /// </summary>
        public MainMenuPanelsController panelsController;
        private GameObject planet3D;

        #endregion


        #region View initialization

        /// <summary>
        /// Maps a zero-based index to one of the four collector HUDs. Any other index, such as 4 or
        /// -1, returns null, so callers must check the result.
        /// </summary>
        public GoldCollectorHud2DUIController GoldCollectorHud(int collectorIndex)
        {
            switch (collectorIndex)
            {
                case (0):
                    return goldCollectorHUD1;
                case (1):
                    return goldCollectorHUD2;
                case (2):
                    return goldCollectorHUD3;
                case (3):
                    return goldCollectorHUD4;
                default:
                    return null;
            }
        }

        public override string ViewFilePath
        {
            get { return "MainMenu/MainMenuUI2D"; }
        }

        /// <summary>
        /// Sub-views are registered first, and then each of the eight side panels gets a handler.
        /// Disabling any of those panels, however it is closed, calls OnReturnToMainMenu to restore
        /// the default menu layout.
        /// </summary>
        protected override void InitializeController()
        {
            RegisterSubViewControllers();

            #region Register return to menu when panel is disabled

            researchCenterController.OnControllerDisabled += (_) => OnReturnToMainMenu();
            mailboxPanelController.OnControllerDisabled += (_) => OnReturnToMainMenu();
            achievementPanelController.OnControllerDisabled += (_) => OnReturnToMainMenu();
            alliesPanelControoler.OnControllerDisabled += (_) => OnReturnToMainMenu();
            settingsPanelController.OnControllerDisabled += (_) => OnReturnToMainMenu();
            faqPanelController.OnControllerDisabled += (_) => OnReturnToMainMenu();
            invitePanelController.OnControllerDisabled += (_) => OnReturnToMainMenu();
            shopPanelController.OnControllerDisabled += (_) => OnReturnToMainMenu();

            #endregion
        }

        /// <summary>
        /// Each HUD's Index is set before it is registered, so every HUD already knows its slot
        /// when it is attached to its UI group. Collectors and storages are numbered 0–3 in the
        /// same order as their grp_*_1..4 elements.
        /// </summary>
        private void RegisterSubViewControllers()
        {
            goldCollectorHUD1.Index = 0;
            goldCollectorHUD2.Index = 1;
            goldCollectorHUD3.Index = 2;
            goldCollectorHUD4.Index = 3;
            RegisterSubViewController(goldCollectorHUD1, MainMenu2DUIElement.grp_gold_collector_1);
            RegisterSubViewController(goldCollectorHUD2, MainMenu2DUIElement.grp_gold_collector_2);
            RegisterSubViewController(goldCollectorHUD3, MainMenu2DUIElement.grp_gold_collector_3);
            RegisterSubViewController(goldCollectorHUD4, MainMenu2DUIElement.grp_gold_collector_4);
            goldStorageHUD1.Index = 0;
            goldStorageHUD2.Index = 1;
            goldStorageHUD3.Index = 2;
            goldStorageHUD4.Index = 3;
            RegisterSubViewController(goldStorageHUD1, MainMenu2DUIElement.grp_gold_storage_1);
            RegisterSubViewController(goldStorageHUD2, MainMenu2DUIElement.grp_gold_storage_2);
            RegisterSubViewController(goldStorageHUD3, MainMenu2DUIElement.grp_gold_storage_3);
            RegisterSubViewController(goldStorageHUD4, MainMenu2DUIElement.grp_gold_storage_4);
            RegisterSubViewController(mainMenuShipMenuController,MainMenu2DUIElement.grp_ship_menu_buildings );
        }

        protected override void OnEnabled()
        {
            // A new panels controller is built each time the view is enabled, so panel state from
            // an earlier enable is not carried over.
            panelsController = new MainMenuPanelsController(UIView, taskManager);

            #region Register button handlers

            // Most handlers pass 0 as the extra argument. The ally, achievement, settings, FAQ,
            // invite, mailbox-more and help buttons use the overload without it.
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_collect_small_tokens, (_) => OnClick_CollectSmallTokens(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_collect_friendship_tokens, (_) => OnClick_CollectFriendshipTokens(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_mailbox, (_) => OnClick_Mailbox(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_research_center, (_) => OnResearchCenterRequested(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_building_info, (_) => OnClick_BuildingInfo(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_ship, (_) => OnClick_Ship(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_mech, (_) => OnClick_Hangar(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_shop, (_) => OnShopRequested(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_add_diamonds, (_) => OnClick_AddDiamonds(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_add_drone, (_) => mechGuiService.EnableResourcesShopPanel(),
                0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_speed_up, (_) => OnClick_SpeedUp(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_add_credits,
                (_) => { mechGuiService.EnableCreditsShopPanel(); }, 0);
            // The three ship-slot buttons pass zero-based slot indices, which OnShipClicked
            // compares against Player.Ships and SelectedShipIndex.
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_select_ship_1, (_) => OnShipClicked(0), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_select_ship_2, (_) => OnShipClicked(1), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_select_ship_3, (_) => OnShipClicked(2), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_galactic_map, (_) => OnClick_ShowGalacticMap(), 0);
            // The battle and land-on-planet buttons both only switch to the galactic war scene.
            // Joining the war is a separate button.
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_battle,
                (_) => { mechScenesManager.SwitchToGalacticWarScene(); }, 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_join_war, (_) => OnClickedJoinGalacticWar(), 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_land_on_planet, (_) => { mechScenesManager.SwitchToGalacticWarScene(); }, 0);
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_allies, (_) => OnClick_Allies(AlliesPanel2DUIController.AlliesTab.ALLIES));
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_ally_notification, (_) => OnClick_Allies(AlliesPanel2DUIController.AlliesTab.REQUESTS));
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_achievements, (_) => OnClick_Achievements());
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_achievements_notification, (_) => OnClick_Achievements());
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_settings, (_) => OnClick_Settings());
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_faq, (_) => OnClick_FAQ());
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_invite, (_) => OnClick_Invite());
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_more_mail, (_) => OnClick_Mailbox());
            UIView.SetButtonHandler(MainMenu2DUIElement.btn_help_main_menu,
                (_) => { popupService.DisplayHelpPopup(HelpType.MAIN_MENU); });

            #endregion

            // The full UI is drawn once before the event subscriptions, so the screen is current
            // even if no event fires right away.
            UpdateUI();

            #region Events

            // UPDATE LISTENERS
            globalEventDispatcher.OnGoldStorageChanged += OnGoldStorageChanged;
            globalEventDispatcher.OnShipChanged += OnShipChanged;
            globalEventDispatcher.OnPlayerChanged += UpdateUI;
            globalEventDispatcher.OnSwitchedShip += UpdateUI;
            // OnGalacticChanged has two subscribers here, the counter refresh and
            // OnGalacticChanged. OnDisabled removes both.
            globalEventDispatcher.OnGalacticChanged += UpdateNotificationCounters;
            globalEventDispatcher.OnTick += OnTick;
            globalEventDispatcher.OnResearchCenterRequested += OnResearchCenterRequested;
            globalEventDispatcher.OnMailboxDailyRewardsRequested += OnMailboxDailyRewardsRequested;
            globalEventDispatcher.OnGalacticChanged += OnGalacticChanged;
            globalEventDispatcher.OnAlliesChanged += OnAlliesChanged;
            globalEventDispatcher.OnAchievementCompleted += OnCompletedAchievement;

            #endregion
        }
        #endregion

        #region Events
        /// <summary>
        /// Removes exactly the handlers added in OnEnabled, in the same order, so a disabled menu
        /// no longer reacts to dispatcher events. Open panels are then hidden.
        /// </summary>
        protected override void OnDisabled()
        {
            globalEventDispatcher.OnGoldStorageChanged -= OnGoldStorageChanged;
            globalEventDispatcher.OnShipChanged -= OnShipChanged;
            globalEventDispatcher.OnPlayerChanged -= UpdateUI;
            globalEventDispatcher.OnSwitchedShip -= UpdateUI;
            globalEventDispatcher.OnGalacticChanged -= UpdateNotificationCounters;
            globalEventDispatcher.OnTick -= OnTick;
            globalEventDispatcher.OnResearchCenterRequested -= OnResearchCenterRequested;
            globalEventDispatcher.OnMailboxDailyRewardsRequested -= OnMailboxDailyRewardsRequested;
            globalEventDispatcher.OnGalacticChanged -= OnGalacticChanged;
            globalEventDispatcher.OnAlliesChanged -= OnAlliesChanged;
            globalEventDispatcher.OnAchievementCompleted -= OnCompletedAchievement;
            
            panelsController.HideAllPanels();
        }

        /// <summary>
        /// Runs when any of the eight registered side panels is disabled (see
        /// InitializeController).
        /// </summary>
        private void OnReturnToMainMenu()
        {
            panelsController.ShowDefaultMainMenu();

        }

        /// <summary>
        /// Runs the base cleanup and then hides the panels of the current panels controller.
        /// </summary>
        protected internal override void ClearControllerState()
        {
            base.ClearControllerState();
            panelsController.HideAllPanels();
        }

        /// <summary>
        /// Indices follow the collector HUD numbering 0–3. Any other index does nothing, without an
        /// error.
        /// </summary>
        public void ShowCollectorTutorialArrow(int collectorIdx, bool show)
        {
            switch (collectorIdx)
            {
                case (0): goldCollectorHUD1.ShowTutorialArrow(show);
                    break;
                case (1): goldCollectorHUD2.ShowTutorialArrow(show);
                    break;
                case (2): goldCollectorHUD3.ShowTutorialArrow(show);
                    break;
                case (3): goldCollectorHUD4.ShowTutorialArrow(show);
                    break;
            }
        }

        /// <summary>
        /// Same mapping as ShowCollectorTutorialArrow, applied to the four storage HUDs.
        /// Out-of-range indices are ignored.
        /// </summary>
        public void ShowStorageTutorialArrow(int storageIdx, bool show)
        {
            switch (storageIdx)
            {
                case (0): goldStorageHUD1.ShowTutorialArrow(show);
                    break;
                case (1): goldStorageHUD2.ShowTutorialArrow(show);
                    break;
                case (2): goldStorageHUD3.ShowTutorialArrow(show);
                    break;
                case (3): goldStorageHUD4.ShowTutorialArrow(show);
                    break;
            }
        }

        /// <summary>
        /// A completed achievement can change the new-achievement count, so the full UI is redrawn.
        /// </summary>
        private void OnCompletedAchievement(AchievementTemplate achievementTemplate)
        {
            UpdateUI();
        }

        private void OnShipChanged(Ship ship)
        {
            // Changes to ships other than the selected one are ignored, because the screen only
            // shows details of the selected ship.
            if (GameContainer.Player.SelectedShip == ship)
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// Only the credits bar depends on storage contents, so a storage change refreshes just
        /// that instead of the whole UI.
        /// </summary>
        private void OnGoldStorageChanged(GoldStorage storage)
        {
            UpdateCreditsBar();
        }

        public void OnResearchCenterRequested()
        {
            // Every side panel opens the same way: other panels are hidden first and the panel is
            // enabled in the callback. This method is public and is also subscribed to the
            // dispatcher's research-center request.
            panelsController.HideAllPanelsButTop(() => { mechGuiService.EnablePanel<ResearchCenter2DUIController>();});
        }

        private void OnMailboxDailyRewardsRequested()
        {
            // Opens the mailbox like OnClick_Mailbox, but initializes the daily-rewards view
            // instead of the regular mail view.
            panelsController.HideAllPanelsButTop(() =>
            {
                mechGuiService.EnablePanel<MailboxPanel2DUIController>(
                    (controller) => { controller.InitializeMailboxRewardsView(); });
            });
        }

        private void OnGalacticChanged()
        {
            var galacticWar = GameContainer.Player.GalacticWar;

            // The null check comes first, and && short-circuits, so IsInGalacticWar, which reads
            // GalacticWar.Side, is not reached when there is no war object. The scene switch
            // happens only if the player has a faction and a join was requested.
            if (galacticWar != null && IsInGalacticWar() && GameContainer.Player.JoinGalacticWarRequested)
            {
                mechScenesManager.SwitchToGalacticWarScene(() =>
                {
                    // The join request flag is cleared inside the completion callback, only after
                    // the scene switch finishes, and then the joined-war popup is shown there.
                    GameContainer.Player.JoinGalacticWarRequested = false;
                    popupService.DisplayJoinedWarPopup();
                });
            }
        }

        private void OnAlliesChanged(AlliesType type)
        {
            // Only received invitations affect the allies badge, so other ally change types are
            // ignored here.
            if (type == AlliesType.RECEIVED_INVITATION)
            {
                UpdateAlliesNotificationCounter();
            }
        }

        #endregion

        #region UI updates

        /// <summary>
        /// Full refresh, used on enable and on player, ship-switch, selected-ship and achievement
        /// events. OnTick refreshes only the time-dependent subset.
        /// </summary>
        public void UpdateUI()
        {
            UpdatePlayerInfo();
            UpdateBars();
            UpdateSelectedShipInfo();
            UpdateNotificationCounters();
            UpdateGalacticWarUI();
            UpdateShipMenuButton();
        }

        /// <summary>
        /// Per-tick refresh of the values that change over time without a specific event: war and
        /// planet state, drone/build counters, research points and the upgrade highlight.
        /// </summary>
        private void OnTick()
        {
            UpdateGalacticWarUI();
            UpdateBuildingInfoCounter();
            UpdateResearchPointsCounter();
            UpdateShipMenuButton();
        }

        private void UpdateGalacticWarUI()
        {
            var inWar = IsInGalacticWar();
            // The in-war and not-in-war groups are always toggled as a pair, so exactly one of
            // them is visible.
            UIView.ShowElement(MainMenu2DUIElement.grp_in_war, inWar);
            UIView.ShowElement(MainMenu2DUIElement.grp_not_in_war, !inWar);

            if (inWar)
            {
                // Planet groups are only touched while in a war. Outside a war they keep whatever
                // state they had last.
                var onPlanet = IsOnPlanet();
                UIView.ShowElement(MainMenu2DUIElement.grp_on_planet, onPlanet);
                UIView.ShowElement(MainMenu2DUIElement.grp_not_on_planet, !onPlanet);
            }
        }
        
        private void UpdateShipMenuButton()
        {
            var ship = GameContainer.Player.SelectedShip;

            // True if any of the selected ship's five buildings can be upgraded, which makes the
            // ship button pulse.
            var hasAvailableUpgrades = 
                ship.ResearchCenter.UpgradeAvailable ||
                ship.CrewQuarter.UpgradeAvailable ||
                ship.FuelGenerator.UpgradeAvailable ||
                ship.Warehouse.UpgradeAvailable ||
                ship.Hangar.UpgradeAvailable;

            // The alpha tween is switched on only when an upgrade is available.
            UIView.GetComponent<TweenAlpha>(MainMenu2DUIElement.collapse_ship).enabled = hasAvailableUpgrades;
            if (hasAvailableUpgrades)
            {
                UIView.GetComponent<TweenAlpha>(MainMenu2DUIElement.collapse_ship).Play(true);
            }
            else
            {
                // When there is no upgrade, alpha is set back to 1, so a tween disabled mid-fade
                // does not leave the button partly transparent.
                UIView.GetComponent<UIWidget>(MainMenu2DUIElement.collapse_ship).alpha = 1f;
            }
        }
        

        /// <summary>
        /// Refreshes every badge and counter on the screen. It is also called directly by
        /// OnGalacticChanged events.
        /// </summary>
        private void UpdateNotificationCounters()
        {
            UpdateSmallTokensToCollect();
            UpdateFriendshipTokensToCollect();
            UpdateBuildingInfoCounter();
            UpdateMailboxCounter();
            UpdateResearchPointsCounter();
            UpdateAlliesNotificationCounter();
            UpdateAchievementsNotifications();
            UpdateAllTokensCounter();
        }

        private void UpdateAchievementsNotifications()
        {
            var newAchievements = GameContainer.Player.PlayerAchievements.NewAchievementIds.Count;
            UIView.SetValue(MainMenu2DUIElement.lbl_new_achievements, newAchievements);
            // The notification button is visible only while at least one achievement id is still
            // marked new. Opening the achievements panel clears the list.
            UIView.ShowElement(MainMenu2DUIElement.btn_achievements_notification, newAchievements > 0);
        }

        private void UpdateAlliesNotificationCounter()
        {
            // The badge counts received ally invitations. With none, the notification button is
            // hidden.
            var newAlliesCount = GameContainer.Player.PlayerAllies.AlliesReceived.Count;
            UIView.SetValue(MainMenu2DUIElement.lbl_allies_notifications, newAlliesCount);
            UIView.ShowElement(MainMenu2DUIElement.btn_ally_notification, newAlliesCount > 0);
        }

        private void UpdateAllTokensCounter()
        {
            var gameTokens = GameContainer.Player;
            // Sums all four token kinds held by the player; 2 small + 1 large + 0 rare + 0 ultra
            // shows 3. At 0 the label is hidden.
            var tokensCount = gameTokens.SmallTokens + gameTokens.LargeTokens + gameTokens.RareTokens + gameTokens.UltraTokens;
            UIView.ShowElement(MainMenu2DUIElement.lbl_token_cnt, tokensCount > 0);
            UIView.SetValue(MainMenu2DUIElement.lbl_token_cnt, tokensCount);
        }

        private void UpdateResearchPointsCounter()
        {
            var points = GameContainer.Player.SelectedShip.TechnologyPoints;
            UIView.SetValue(MainMenu2DUIElement.lbl_research_points, points);
            // The research-center button is shown only while the selected ship has technology
            // points to spend.
            UIView.ShowElement(MainMenu2DUIElement.btn_research_center, points > 0);
        }

        private void UpdateMailboxCounter()
        {
            var newMails = GameContainer.Player.MailBox.NewMailsTotal;
            UIView.SetValue(MainMenu2DUIElement.lbl_mailbox_cnt, newMails);
            // The mailbox button is shown only when there is at least one new mail.
            UIView.ShowElement(MainMenu2DUIElement.btn_mailbox, newMails > 0);
        }

        private void UpdateBuildingInfoCounter()
        {
            var buildingsInProgress = GameContainer.Player.BuildingsInProgress;
            var totalDrones = GameContainer.Player.SelectedShip.TotalDrones;
            // Idle drones are the ship's drones minus the buildings in progress: 5 drones with 2
            // builds running gives 3 active out of 5 in the drone label.
            var activeDrones = totalDrones - buildingsInProgress;
            var newBuiltNotifications = GameContainer.Player.NewBuiltNotifications;
            UIView.SetLabel(MainMenu2DUIElement.lbl_active_drones, activeDrones, totalDrones);

            // The building-info button stays visible while anything is building or a
            // finished-build notification is unread. Its count badge shows only the unread
            // notifications.
            var showCounter = buildingsInProgress > 0 || newBuiltNotifications > 0;
            UIView.ShowElement(MainMenu2DUIElement.btn_building_info, showCounter);
            UIView.ShowElement(MainMenu2DUIElement.lbl_build_info_cnt, newBuiltNotifications > 0);
            UIView.SetValue(MainMenu2DUIElement.lbl_build_info_cnt, newBuiltNotifications);
        }

        private void UpdateSmallTokensToCollect()
        {
            // Small tokens are read from the selected ship, not from the player totals used in
            // UpdateAllTokensCounter.
            var availableTokens = GameContainer.Player.SelectedShip.SmallTokens;

            UIView.SetValue(MainMenu2DUIElement.lbl_collect_small_tokens_cnt, availableTokens);
            UIView.ShowElement(MainMenu2DUIElement.btn_collect_small_tokens, availableTokens > 0);
        }

        private void UpdateFriendshipTokensToCollect()
        {
            // Every full 300 friend points count as one collectable token; with integer points,
            // 650 gives 2 and 299 gives 0, which hides the collect button.
            var availableTokens = GameContainer.Player.FriendPoints / 300;
            UIView.SetValue(MainMenu2DUIElement.lbl_friendship_tokens_cnt, availableTokens);
            UIView.ShowElement(MainMenu2DUIElement.btn_collect_friendship_tokens, availableTokens > 0);
            
            UIView.SetLabel(MainMenu2DUIElement.lbl_friend_points, GameContainer.Player.FriendPoints);
        }

        private void UpdateSelectedShipInfo()
        {
            var selectedShipIndex = GameContainer.Player.SelectedShipIndex;
            var selectedShip = GameContainer.Player.SelectedShip;

            // The ship switcher is moved to the selected slot before the slot labels are filled.
            UIView.GetComponent<ShipSwitch>(MainMenu2DUIElement.grp_switch_ship).Select(GameContainer.Player.SelectedShipIndex);

            var shipCount = GameContainer.Player.Ships.Count;
            // Slots beyond the number of owned ships become null. With 2 ships, slot 3 shows its
            // add-ship label and hides its index label.
            var ship1 = shipCount >= 1 ? GameContainer.Player.Ships[0] : null;
            var ship2 = shipCount >= 2 ? GameContainer.Player.Ships[1] : null;
            var ship3 = shipCount >= 3 ? GameContainer.Player.Ships[2] : null;

            UIView.ShowElement(MainMenu2DUIElement.lbl_add_ship_1, ship1 == null);
            UIView.ShowElement(MainMenu2DUIElement.lbl_add_ship_2, ship2 == null);
            UIView.ShowElement(MainMenu2DUIElement.lbl_add_ship_3, ship3 == null);
            UIView.ShowElement(MainMenu2DUIElement.lbl_ship_index_1, ship1 != null);
            UIView.ShowElement(MainMenu2DUIElement.lbl_ship_index_2, ship2 != null);
            UIView.ShowElement(MainMenu2DUIElement.lbl_ship_index_3, ship3 != null);

            // Level and name labels are written only for occupied slots. Empty slots keep their
            // previous text but show the add-ship label.
            if (ship1 != null)
            {
                UIView.SetLabel(MainMenu2DUIElement.lbl_ship_lvl_1, ship1.Template.Lvl);
                UIView.SetLabel(MainMenu2DUIElement.lbl_ship_name_1, ship1.Template.ShipTypeName);
            }
            if (ship2 != null)
            {
                UIView.SetLabel(MainMenu2DUIElement.lbl_ship_lvl_2, ship2.Template.Lvl);
                UIView.SetLabel(MainMenu2DUIElement.lbl_ship_name_2, ship2.Template.ShipTypeName);
            }
            if (ship3 != null)
            {
                UIView.SetLabel(MainMenu2DUIElement.lbl_ship_lvl_3, ship3.Template.Lvl);
                UIView.SetLabel(MainMenu2DUIElement.lbl_ship_name_3, ship3.Template.ShipTypeName);
            }

            // The upgrade group and its countdown appear only while the selected ship is under
            // construction. Otherwise the timer label is not updated.
            var isDuringUpdate = selectedShip.IsUnderConstruction;
            UIView.ShowElement(MainMenu2DUIElement.grp_ship_during_upgrade, isDuringUpdate);

            if (isDuringUpdate)
            {
                UIView.SetLabel(MainMenu2DUIElement.lbl_ship_upgrade_in_timer, selectedShip.BuildingTimer);
            }
        }

        private void UpdatePlayerInfo()
        {
            UIView.SetLabel(MainMenu2DUIElement.lbl_player_name, GameContainer.Player.PlayerName);
            UIView.SetValue(MainMenu2DUIElement.lbl_diamonds, GameContainer.Player.Diamonds);
        }

        private void UpdateBars()
        {
            UpdateCreditsBar();
        }

        private void UpdateCreditsBar()
        {
            // Credits and capacity are totals across the selected ship's gold storages, so the bar
            // reflects the ship, not a single storage.
            var credits = GameContainer.Player.SelectedShip.GoldInStorages;
            var creditsCapacity = GameContainer.Player.SelectedShip.GoldStoragesCapacity;
            UIView.SetLabel(MainMenu2DUIElement.lbl_credits, string.Format(CURRENT_MAX, credits, creditsCapacity));
            UpdateBarValue(MainMenu2DUIElement.pb_credits, credits, creditsCapacity);
        }

        private void UpdateBarValue(MainMenu2DUIElement pbElement, float currentValue, int maxValue)
        {
            // A capacity of 0 yields 0 instead of dividing by zero. Otherwise the float division
            // gives the fill ratio, so 250 of 1000 gives 0.25.
            var value = maxValue == 0 ? 0 : currentValue / maxValue;
            UIView.SetValue(pbElement, value);
        }

        #endregion

        #region Main menu buttons

        private void OnClick_CollectSmallTokens()
        {
            // The analytics event is logged before the collect request is sent. It records the
            // player's small-token total, while the collect request targets the selected ship by
            // its ship id.
            analyticsService.LogCollectSmallTokens(GameContainer.Player.SmallTokens);
            shipResourceService.CollectSmallTokens(GameContainer.Player.SelectedShip.ShipUniqueId);
        }

        private void OnClick_CollectFriendshipTokens()
        {
            analyticsService.LogCollectFriendshipTokens(GameContainer.Player.FriendPoints);
            // The collect request is built without arguments. The client does not change
            // FriendPoints here, so the counters update when the player change comes back through
            // the dispatcher.
            connection.SendPacket(new CM_COLLECT_FRIEND_POINTS());
        }

        private void OnClick_Mailbox()
        {
            // Opens the mailbox on its regular mail view. OnMailboxDailyRewardsRequested opens the
            // same panel on the rewards view.
            panelsController.HideAllPanelsButTop(() =>
            {
                mechGuiService.EnablePanel<MailboxPanel2DUIController>(
                    (controller) => { controller.InitializeMailboxView(); });
            });
        }

        private void OnClick_BuildingInfo()
        {
            popupService.DisplayBuildingQueue();
        }

        private void OnClick_Ship()
        {
            // The ship menu is toggled in place by the panels controller rather than opened as a
            // side panel.
            panelsController.SwitchShipMenu();
        }

        private void OnClick_Achievements()
        {
            // The new-achievement list is cleared once the panel has marked the new ones.
            panelsController.HideAllPanelsButTop(() => { mechGuiService.EnablePanel<AchievementsPanelUI2DController>(_ => achievementService.ClearNewAchievementIds()); });
        }

        /// <summary>
        /// Defaults to the allies tab. The notification button passes REQUESTS so the panel opens
        /// on pending invitations.
        /// </summary>
        private void OnClick_Allies(AlliesPanel2DUIController.AlliesTab tab = AlliesPanel2DUIController.AlliesTab.ALLIES)
        {
            panelsController.HideAllPanelsButTop(() =>
            {
                mechGuiService.EnablePanel<AlliesPanel2DUIController>((controller) =>
                {
                    // The ally view is initialized before the tab is selected, so the tab switch
                    // acts on a prepared view.
                    controller.InitiateAllyView();
                    controller.OnTabClicked(tab);

                });
            });
        }

        private void OnClick_Settings()
        {
            panelsController.HideAllPanelsButTop(() => { mechGuiService.EnablePanel<SettingsPanelUI2DController>(); });
        }

        private void OnClick_FAQ()
        {
            panelsController.HideAllPanelsButTop(() => { mechGuiService.EnablePanel<FAQPanelUI2DController>(); });
        }

        private void OnClick_Invite()
        {
            // The new-achievement list is cleared before the invite panel opens.
            achievementService.ClearNewAchievementIds();
            panelsController.HideAllPanelsButTop(() => { mechGuiService.EnablePanel<InvitePanel2DUIController>(); });
        }

        private void OnClick_Hangar()
        {
            // Unlike the side panels, this hides every panel, including the top one, and changes
            // scene only after hiding has finished.
            panelsController.HideAllPanels(()=> mechScenesManager.SwitchToHangarScene());
        }

        public void OnShopRequested()
        {
            panelsController.HideAllPanelsButTop(() => { mechGuiService.EnablePanel<ShopPanelUI2DController>(); });
        }

        private void OnClick_AddDiamonds()
        {
            popupService.DisplayDiamondPurchasePopup(DiamondPurchaseInitiator.MAIN_MENU);
        }

        private void OnClick_SpeedUp()
        {
            var selectedShip = GameContainer.Player.SelectedShip;
            // Finishes the selected ship's own construction instantly. It passes the SHIP building
            // type, the level of the ship's building template, the ship's UniqueId and its current
            // instant-finish cost.
            shipResourceService.InstantBuild(BuildingType.SHIP, selectedShip.BuildingTemplate.Lvl,
                selectedShip.UniqueId, selectedShip.InstantFinishCost);
        }
        #endregion

        #region Events and interactions with grid system

        /// <summary>
        /// Slot click rules: an empty slot opens the details popup to build a ship there. A ship
        /// still being built, or the already selected ship, opens its details. Any other ship
        /// becomes the selected one.
        /// </summary>
        private void OnShipClicked(int shipIndex)
        {
            var ship = GetShip(shipIndex);

            if (ship == null)
            {
                // The predicate passed to the popup matches a building whose ship lands in the
                // clicked slot, so only that slot's ship is picked up.
                popupService.DisplayShipFacilityDetailsPopup(BuildingType.SHIP,
                    (building) => GameContainer.Player.GetShipIndex(building.UniqueId) == shipIndex, shipIndex);
                return;
            }

            if (ship.BuildingStatus == BuildingStatus.Building)
            {
                popupService.DisplayShipFacilityDetailsPopup(ship);
            }
            else
            {
                if (GameContainer.Player.SelectedShipIndex == shipIndex)
                {
                    popupService.DisplayShipFacilityDetailsPopup(ship);
                }
                else
                {
                    // The selection changes before SwitchedShip is raised, so the UpdateUI handler
                    // subscribed to OnSwitchedShip redraws with the new ship.
                    GameContainer.Player.SelectedShipIndex = shipIndex;
                    globalEventDispatcher.SwitchedShip();
                }
            }
        }

        private void OnClick_ShowGalacticMap()
        {
            // The galaxy map opens only for players with a war faction. Others get a localized
            // error popup instead.
            if (IsInGalacticWar())
            {
                mechScenesManager.SwitchToGalacticWarScene();
            }
            else
            {
                popupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.YOU_MUST_JOIN_A_GALACTIC_WAR_TO_VIEW_THE_GALAXY_MAP));
            }
        }

        private void OnClicked_GoBattle()
        {
            galacticWarService.Battle(GameContainer.Player.SelectedShip.UniqueId);   
        }

        private void OnClickedJoinGalacticWar()
        {
            // Sends the join request only. The scene switch follows later in OnGalacticChanged
            // once the war state arrives and the join flag is set.
            galacticWarService.JoinGalacticWar(false);
        }

        #endregion

        #region Helpers

        private Ship GetShip(int shipIndex)
        {
            // Returns null for any index at or beyond the number of owned ships, which
            // OnShipClicked treats as an empty slot.
            return GameContainer.Player.Ships.Count > shipIndex ? GameContainer.Player.Ships[shipIndex] : null;
        }

        private bool IsInGalacticWar()
        {
            // A player counts as in a war whenever the war side is anything other than
            // Faction.NONE.
            return !(GetCurrentPlayerFaction() == Faction.NONE);
        }

        private bool IsOnPlanet()
        {
            // Returns true only when the selected ship is at a planet whose status is IN_CONFLICT.
            // A null planet returns false before Status is read.
            return GetCurrentPlanet() != null && GetCurrentPlanet().Status == GalacticPlanetsStatus.IN_CONFLICT;
        }

        private Planet GetCurrentPlanet()
        {
            return GameContainer.Player.SelectedShip.CurrentPlanet;
        }

        private Faction GetCurrentPlayerFaction()
        {
            return GameContainer.Player.GalacticWar.Side;
        }

        private string GetTimeToConflictEnd()
        {
            // Remaining time is the planet's EndTime minus the current server time. It is
            // formatted by StringUtil.FormatDHMS with false as its second argument.
            var secondsToConflictEnd = GetCurrentPlanet().EndTime - DateUtil.ServerTime.GetServerTime();
            return StringUtil.FormatDHMS(secondsToConflictEnd, false);
        }

        #endregion
    }
}
