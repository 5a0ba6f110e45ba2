/*
 * Builds, at startup, the game-wide set of network objects, data managers, services, UI
 * controllers and scene controllers as one MonoBehaviour whose fields are all marked with the
 * Dependency attribute. Most fields get their instance from a field initializer. C# runs field
 * initializers in declaration order when the component object is constructed, so the textual order
 * of these fields is the order in which they are created. Some fields hold an InjectingProvider
 * wrapping a lambda instead of a ready object. Two fields have no initializer and are filled in
 * Awake, before the base Awake runs. The static data loader is given a callback that stores
 * whatever it loads into GameData.GameContainer.StaticData.
 */
using Mech.Achievements;
using Mech.Analytics;
using Mech.Battle;
using Mech.Battle.Pvp;
using Mech.Battle.Pvp.TurnService;
using Mech.Config;
using Mech.Android;
using Mech.Facebook;
using Mech.GameData;
using Mech.GameData.Manager;
using Mech.GameState;
using Mech.GameState.UpdateHandlers;
using Mech.Injection;
using Mech.Loading;
using Mech.Model.Helpers;
using Mech.Model.Inventory;
using Mech.Model.MechParts;
using Mech.Model.Player.Settings;
using Mech.Music;
using Mech.Network;
using Mech.Production;
using Mech.Purchase;
using Mech.SceneControllers;
using Mech.Shutdown;
using Mech.SocialPlatforms;
using Mech.StaticData;
using Mech.Stats.Container;
using Mech.Tutorial;
using Mech.TutorialAssistance;
using Mech.UI;
using Mech.UI.Popup;
using Mech.UI.Views;
using Mech.UI.Views.Battle;
using Mech.UI.Views.Battle.SkillPanel;
using Mech.UI.Views.Common;
using Mech.UI.Views.GalacticWar;
using Mech.UI.Views.GalacticWar.Bulletin;
using Mech.UI.Views.Hangar;
using Mech.UI.Views.Leaderboard;
using Mech.UI.Views.LoadingMenu;
using Mech.UI.Views.Login;
using Mech.UI.Views.MainMenu;
using Mech.UI.Views.MainMenu.FAQ;
using Mech.UI.Views.MainMenu.Invite;
using Mech.UI.Views.MainMenu.Mailbox;
using Mech.UI.Views.Mech;
using Mech.UI.Views.Misc;
using Mech.UI.Views.MainMenu.Settings;
using Mech.UI.Views.MainMenu.Shop;
using Mech.Util.Profiling;
using Mech.Util.Profiling.View;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.UI;
using Toolbox.Util;
using Toolbox.Util.Resources;
using UnityEngine;
using Views.MainMenu;
using Assets.Scripts.Mech.UI.Views.Battle;

namespace Mech.Injection
{
    /// <summary>
    /// Creates the main MechInjector which is located at the application root.
    /// This only create the dependent services which are used all around the game.
    /// Must be created only once at the game startup (at the first loaded scene).
    /// The order in which the services are set is very important!
    /// </summary>
    public class MechInjector : MilaDexInjector
    {
        /// <summary>
        /// Declared without an initializer, so it stays null until SetupPurchaseService assigns it
        /// during Awake.
        /// </summary>
        [Dependency]
        private PurchaseService purchaseService;
        /// <summary>
        /// Also null until Awake; SetupForceClientUpdateService picks a platform-specific subclass
        /// here, or falls back to the base ForceClientUpdateService.
        /// </summary>
        [Dependency]
        private ForceClientUpdateService forceClientUpdateService;
        //Network
        [Dependency] private PacketFactory packetFactory = new MechPacketFactory();
        /// <summary>
        /// Each network field is declared with a general type such as PacketFactory, Protocol or
        /// ConnectionFactory but holds a game-specific or default implementation, so changing the
        /// implementation only means changing the initializer here.
        /// </summary>
        [Dependency] private Protocol protocol = new DefaultProtocol();
        [Dependency] private SocketProvider socketProvider = new SocketProvider();
        [Dependency] private ConnectionFactory connection = new DefaultConnectionFactory();
        [Dependency] private PacketReceivedService packetReceivedService = new MechPacketReceivedService();
        /// <summary>
        /// The connection service and reconnection controller come after the protocol, socket and
        /// connection factory fields, so those objects are constructed before them.
        /// </summary>
        [Dependency] private ServerConnectionService serverConnectionService = new ServerConnectionService();
        [Dependency] private ReconnectionController reconnectionController = new ReconnectionController();

        //StaticData
        [Dependency] private StaticDataLoader StaticDataLoader = new StaticDataLoader(sd => GameData.GameContainer.StaticData = sd);
        [Dependency] private StaticDataHelper StaticDataHelper = new StaticDataHelper();
        [Dependency] private SYRINIAResources syriniaResources = new SYRINIAResources();
        [Dependency] private MechUIMappedDataHandlersManager mechUiMappedDataHandlersManager = new MechUIMappedDataHandlersManager();
        //GameData
        [Dependency] private PlayerDataManager playerDataManager = new PlayerDataManager();
        [Dependency] private ShipDataManager shipDataManager = new ShipDataManager();
        [Dependency] private MechPartsDataManager mechPartsDataManager = new MechPartsDataManager(); //a single manager for all mech types
        [Dependency] private PlayerInventoryDataManager playerInventoryDataManager = new PlayerInventoryDataManager();
        [Dependency] private MechManager mechManager = new MechManager();
        [Dependency] private GalacticWarDataManager galacticWarDataManager = new GalacticWarDataManager();
        [Dependency] private AlliesService alliesService = new AlliesService();
        [Dependency] private ClientConfigManager configManager = new ClientConfigManager();
        [Dependency] private PlayerSettingsManager settingsManager = new PlayerSettingsManager();
        [Dependency] private TutorialService tutorialService = new TutorialService();
        [Dependency] private TutorialAssistanceService tutorialAssistanceService = new TutorialAssistanceService();
        [Dependency] private LeaderboardService leaderboardService = new LeaderboardService();
        /// <summary>
        /// Fully qualified with Mech.MechGenerator because none of the using directives above
        /// imports that namespace.
        /// </summary>
        [Dependency] private Mech.MechGenerator.PlayerMech3DService playerMech3DService = new Mech.MechGenerator.PlayerMech3DService();
        [Dependency] private PvPBattleTurnService pvPBattleTurnService = new PvPBattleTurnService();

        /// <summary>
        /// LoadingService takes ViewControllerFactory, MechGuiService and MechPopupService through
        /// Inject fields, and all three are declared further down in this class.
        /// </summary>
        [Dependency] private LoadingService loadingService = new LoadingService();
        [Dependency] private MailService mailService = new MailService();
        [Dependency] private DailyRewardsService DailyRewardsService = new DailyRewardsService();
        [Dependency] private MusicService musicService = new MusicService();

        [Dependency] private AchievementService achievementService = new AchievementService();
        [Dependency] private GalaxyWarDataHelper GalaxyWarDataHelper = new GalaxyWarDataHelper();
        [Dependency] private TapjoyService tapjoyService = new TapjoyService();
        //Gui
        [Dependency] private ViewControllerFactory viewControllerFactory = new ViewControllerFactory();
        [Dependency] private MechGuiService mechGuiService = new MechGuiService();
        [Dependency] private RequestBasedUIBlocker RequestBasedUIBlocker = new RequestBasedUIBlocker();
        [Dependency] private DevLoginViewController _devLoginViewController = new DevLoginViewController();

        #region Popup

        /// <summary>
        /// LoadingService also uses this popup service, to force-show the loading menu.
        /// </summary>
        [Dependency] private MechPopupService popupService = new MechPopupService();

        #endregion

        #region Level Views

        #region old views

        [Dependency] private MechBuildViewControllerOld _mechBuildViewControllerOld = new MechBuildViewControllerOld();
        [Dependency] private PatcherViewController patcherViewController = new PatcherViewController();

        [Dependency] private ProfilingViewController profilingViewController = new ProfilingViewController();
        #endregion
        /// <summary>
        /// Unlike the plain fields, this stores an InjectingProvider whose lambda returns a new
        /// MechStatsViewControllerOLD each time it is invoked, so the controller object is built
        /// only when the lambda runs, not when the injector is constructed.
        /// </summary>
        [Dependency]
        private InjectingProvider mechStatsSubViewController =
            new InjectingProvider(() => { return new MechStatsViewControllerOLD(); });

        [Dependency] private Login2DUIController Login2DUIController = new Login2DUIController();
        [Dependency] private GuestLoginUI2DController GuestLoginUI2DController = new GuestLoginUI2DController();

        [Dependency] private MainMenu2DUIController mainMenu2DuiController = new MainMenu2DUIController();

        #region Main Menu

        /// <summary>
        /// The main menu HUD and status controllers in this group are all provider-wrapped, so each
        /// call to one of their lambdas yields a separate controller instance rather than one
        /// shared object.
        /// </summary>
        [Dependency]
        private InjectingProvider goldCollectorHud2DUIController = new InjectingProvider(() => new GoldCollectorHud2DUIController());
        [Dependency]
        private InjectingProvider goldStorageHud2DUIController = new InjectingProvider(() => new GoldStorageHud2DUIController());
        [Dependency]
        private InjectingProvider planetStatus2DUIController = new InjectingProvider(() => new PlanetStatus2DUIController());
        [Dependency]
        private InjectingProvider GalaxyWarStatus2DUIControllerProvider =
            new InjectingProvider(() => { return new GalaxyWarStatus2DUIController(); });

        #region Ship menu
        /// <summary>
        /// The ship menu controller and the five room controllers after it are direct instances,
        /// each built once when the injector is constructed, like the services above.
        /// </summary>
        [Dependency]
        private MainMenuShipMenuController MainMenuShipMenuController = new MainMenuShipMenuController();

        // Ship menu controllers:
        [Dependency]
        private ShipMenuResearchCenter2DUIController ShipMenuResearchCenter2DUIController =
            new ShipMenuResearchCenter2DUIController();
        [Dependency]
        private ShipMenuCrewQuarters2DUIController ShipMenuCrewQuarters2DUIController = new ShipMenuCrewQuarters2DUIController();
        [Dependency]
        private ShipMenuFuelGenerator2DUIController ShipMenuFuelGenerator2DUIController =
            new ShipMenuFuelGenerator2DUIController();
        [Dependency]
        private ShipMenuWarehouse2DUIController ShipMenuWarehouse2DUIController = new ShipMenuWarehouse2DUIController();
        [Dependency]
        private ShipMenuHangar2DUIController ShipMenuHangar2DUIController = new ShipMenuHangar2DUIController();

        //End main menu controllers
        #endregion

        #region Left Panels

        [Dependency]
        private ResearchCenter2DUIController ResearchCenter2DUIController = new ResearchCenter2DUIController();

        [Dependency]
        private AchievementsPanelUI2DController AchievementsPanelUI2DController = new AchievementsPanelUI2DController();

        [Dependency]
        private InvitePanel2DUIController InvitePanel2DUIController = new InvitePanel2DUIController();
        [Dependency]
        private AlliesPanel2DUIController AlliesPanel2DUIController = new AlliesPanel2DUIController();
        [Dependency]
        private MailboxPanel2DUIController MailboxPanel2DUIController = new MailboxPanel2DUIController();
        [Dependency]
        private SettingsPanelUI2DController SettingsPanelUI2DController = new SettingsPanelUI2DController();
        [Dependency]
        private FAQPanelUI2DController faqPanelUi2DController = new FAQPanelUI2DController();

        /// <summary>
        /// The general shop panel comes first, followed by four category shop panels: parts,
        /// consumables, resources and credits. Each is a single instance created with the injector.
        /// </summary>
        [Dependency]
        private ShopPanelUI2DController ShopPanelUI2DController = new ShopPanelUI2DController();

        [Dependency]
        private PartsShopPanelUI2DController PartsShopPanelUI2DController = new PartsShopPanelUI2DController();

        [Dependency]
        private ConsumablesShopPanelUI2DController ConsumablesShopPanelUI2DController =
            new ConsumablesShopPanelUI2DController();

        [Dependency]
        private ResourcesShopPanelUI2DController ResourcesShopPanelUI2DController = new ResourcesShopPanelUI2DController();

        [Dependency]
        private CreditsShopPanelUI2DController CreditsShopPanelUI2DController = new CreditsShopPanelUI2DController();

        #endregion

        [Dependency]
        private GalacticWarUI2DController galacticWarUi2DController = new GalacticWarUI2DController();

        [Dependency]
        private BulletinViewController BulletinViewController = new BulletinViewController();

        [Dependency]
        private Leaderboard2DUIController leaderboard2DuiController = new Leaderboard2DUIController();

        /// <summary>
        /// The lambda builds PlanetInfoViewController objects; only the field name uses the
        /// spelling PlaneteInfoViewController.
        /// </summary>
        [Dependency]
        private InjectingProvider PlaneteInfoViewController = new InjectingProvider(() => { return new PlanetInfoViewController(); });

        #endregion


        // Mech Stats 3D view
        [Dependency]
        private InjectingProvider MechStats2DUIControllerProvider = new InjectingProvider(() => { return new MechStats2DUIController(); });

        // Daily bonus
        [Dependency]
        private InjectingProvider DailyBonusDayInfoControllerProvider =
            new InjectingProvider(() => { return new DailyBonusDayInfoController(); });

        // Choose mech for fight
        [Dependency]
        private InjectingProvider MechSelect2DUIControllerProvider = new InjectingProvider(() => { return new MechSelect2DUIController(); });
        /// <summary>
        /// The hangar and colour change controllers are single instances, while the mech stats,
        /// daily bonus and mech select controllers just above are providers that build a new
        /// controller on each call.
        /// </summary>
        [Dependency]
        private Hangar2DUIController Hangar2DUIController = new Hangar2DUIController();
        [Dependency]
        private HangarColorChangeController HangarColorChangeController = new HangarColorChangeController();
        //EnhancingUI
        [Dependency]
        private ItemEnhancingController ItemEnhancingController = new ItemEnhancingController();

        //Galaxy War
        [Dependency]
        private OpponentMatchingUI2DController OpponentMatchingUI2DController = new OpponentMatchingUI2DController();
        [Dependency]
        private ConsumableSelectionController ConsumableSelectionController = new ConsumableSelectionController();

        //Mech
        [Dependency]
        private InjectingProvider Mech2DUIControllerProvider = new InjectingProvider(() => { return new Mech2DUIController(); });

        //Battle
        [Dependency]
        private MechChooseForFight2DUIController MechChooseForFight2DUIController = new MechChooseForFight2DUIController();
        /// <summary>
        /// The PvP battle view is one shared instance, while the mech info and skill slot
        /// controllers next to it are providers whose lambdas create a fresh controller per call.
        /// </summary>
        [Dependency]
        private PvPBattle2DUIController PvPBattle2DUIController = new PvPBattle2DUIController();
        [Dependency]
        private InjectingProvider MechInfo2DUIControllerProvider =
            new InjectingProvider(() => { return new MechInfo2DUIController(); });
        [Dependency]
        private InjectingProvider SkillSlotViewControllerProvider =
            new InjectingProvider(() => { return new SkillSlotViewController(); });
        [Dependency]
        private SkillPanelViewController SkillPanelViewController = new SkillPanelViewController();
        // Misc
        [Dependency]
        private InjectingProvider RewardsSubViewControllerProvider = new InjectingProvider(() => { return new RewardsSubViewController(); });

        #endregion

        //GameState
        [Dependency] private GameStateService gameStateService = new GameStateService();

        /// <summary>
        /// The game state objects, factories and battle services below are all plain instances
        /// created in declaration order after every UI controller above.
        /// </summary>
        [Dependency] private PlayerProfileService playerProfileService = new PlayerProfileService();
        [Dependency] private ShipResourceService shipResourceService = new ShipResourceService();
        [Dependency] private InventoryItemFactory inventoryItemFactory = new InventoryItemFactory();
        [Dependency] private MechPartFactory mechPartFactory = new MechPartFactory();
        [Dependency] private MechFactory mechFactory = new MechFactory();
        [Dependency] private StatsFactory statsFactory = new StatsFactory();
        /// <summary>
        /// Fully qualified for the same reason as PlayerMech3DService above.
        /// </summary>
        [Dependency] private Mech.MechGenerator.Mech3DFactory mech3DFactory = new Mech.MechGenerator.Mech3DFactory();
        [Dependency] private BattleService battleService = new BattleService();
        [Dependency] private PvPBattleService pvPBattleService = new PvPBattleService();
        //Event
        [Dependency] private GlobalEventDispatcher globalEventDispatcher = new GlobalEventDispatcher();
        //Util
        [Dependency] private ProfilingService profilingService = new ProfilingService();
        //Managers
        [Dependency] private UpgradeTasksManager upgradeTasksManager = new UpgradeTasksManager();
        /// <summary>
        /// The production, item, galactic war and technology services are grouped here with the
        /// upgrade task manager, all created at construction time.
        /// </summary>
        [Dependency] private ResourceProductionService productionService = new ResourceProductionService();
        [Dependency] private ItemService itemService = new ItemService();
        [Dependency] private GalacticWarService galacticWarService = new GalacticWarService();
        [Dependency] private TechnologyService TechnologyService = new TechnologyService();
        [Dependency] private MechConquestAndroidService MechConquestAndroidService = new MechConquestAndroidService();
        [Dependency] private FacebookService FacebookService = new FacebookService();
        [Dependency] private BrowserService BrowserService = new BrowserService();

        //Shutdown
        [Dependency] private ShutdownService shutdownService = new ShutdownService();

        //Scene Controllers
        [Dependency] private MechScenesManager mechScenesManager = new MechScenesManager();
        /// <summary>
        /// The scene controllers are declared after MechScenesManager, so the manager object is
        /// constructed before them.
        /// </summary>
        [Dependency] private MainMenuSceneController mainMenuSceneController = new MainMenuSceneController();
        [Dependency] private GalacticWarSceneController galacticWarSceneController = new GalacticWarSceneController();
        [Dependency] private HangarSceneController HangarSceneController = new HangarSceneController();
        [Dependency] private BattleSceneController battleSceneController = new BattleSceneController();

        #region Google Analytics

        /// <summary>
        /// The three analytics services close the field list, so they are the last objects created
        /// by field initializers.
        /// </summary>
        [Dependency]
        private MechAnalyticsService mechAnalyticsService = new MechAnalyticsService();
		[Dependency]
		private MenuAnalyticsService menuAnalyticsService = new MenuAnalyticsService();
		[Dependency]
		private DataUpdateAnalyticsService dataUpdateAnalyticsService = new DataUpdateAnalyticsService();

        #endregion

        /// <summary>
        /// injector on awake
        /// </summary>
        protected override void Awake()
        {
            // Both setup calls run before base.Awake, so the base Awake sees the two
            // initializer-less fields already set rather than null. Moving them after base.Awake
            // would leave both fields null for whatever the base Awake does.
            SetupPurchaseService();
            SetupForceClientUpdateService();
            base.Awake();
        }

        /// <summary>
        /// Assigns the Google Play implementation without checking the platform, so every build
        /// gets this same purchase service type.
        /// </summary>
        private void SetupPurchaseService()
        {
            purchaseService = new GooglePlayPurchaseService();
        }

        private void SetupForceClientUpdateService()
        {
            // The checks run in the order iOS, Android, web player, and the first true one wins.
            // On an Android device, for example, the iOS check is false and the Android check is
            // true, which gives GooglePlayClientUpdateService.
            if (PlatformUtil.IsIosPlatform())
            {
                forceClientUpdateService = new ItunesClientUpdateService();
            }
            else if (PlatformUtil.IsAndroidPlatform())
            {
                forceClientUpdateService = new GooglePlayClientUpdateService();
            }
            else if (PlatformUtil.IsWebplayerPlatform())
            {
                forceClientUpdateService = new WebClientUpdateService();
            }
            else
            {
                // A platform that matches none of the three checks gets the base
                // ForceClientUpdateService.
                forceClientUpdateService = new ForceClientUpdateService();
            }
        }

    }
}
