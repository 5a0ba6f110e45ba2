/*
 * Shows a leaderboard popup with a type selector and a panel for the player's own rank. OnEnabled
 * fills the selector with the options allowed by the player's faction and ViewingPlanetId, and
 * sets placeholder values. The public LoadLeaderboard then selects a default option and runs the
 * first request; after that, selector changes start further requests. Each request disables the
 * selector until OnReceivedLeaderboardInfo replaces the list items and fills in the player's
 * points and rank. Galaxy and ship change events rebuild the selector options when their set
 * changes.
 */
using Toolbox.DependencyInjection;
using Mech.GameData;
using Mech.Model.Galaxy;
using Mech.Network.Packets;
using Mech.SceneControllers;
using Mech.UI.Localization;
using Toolbox.UI.Popup;
using ToolboxScripts.UI;
using UnityEngine;
using System;
using Mech.Analytics;

namespace Mech.UI.Views.Leaderboard
{
    public class Leaderboard2DUIController : PopupController
    {
        [Inject] private ViewControllerFactory viewControllerFactory;
        [Inject] private LeaderboardService leaderboardService;
        [Inject] private GlobalEventDispatcher globalEventDispatcher;
        [Inject] private MechAnalyticsService mechAnalyticsService;
        [Inject] private MechScenesManager mechScenesManager;

        private UIListLeaderboardViewController leaderboardListController;
        private UIView yourRankingView;

        /// <summary>
        /// A value of -1 means no planet is viewed: the Planet option is dropped, and filtered
        /// boards use the galaxy id.
        /// </summary>
        public int ViewingPlanetId;
        /// <summary>
        /// The type the popup was opened with. It picks the planet id for friend and faction boards
        /// and is sent to analytics with each request.
        /// </summary>
        private LeaderboardType leaderboardType;

        /// <summary>
        /// Guards the selector handler and the one-time setup; the back and home buttons reset it.
        /// </summary>
        private bool Initialized = false;
        /// <summary>
        /// The three option sets have lengths 4, 5 and 1, which lets OnGalaxyChanged tell them
        /// apart by count.
        /// </summary>
        private static readonly Enum[] NOT_LANDED_ON_PLANET_OPTIONS = new Enum[] { LocalizedString.GALAXY, LocalizedString.FRIENDS, LocalizedString.FACTION_A, LocalizedString.FACTION_B };
        private static readonly Enum[] LANDED_ON_PLANET_OPTIONS = new Enum[] { LocalizedString.GALAXY, LocalizedString.PLANET, LocalizedString.FRIENDS, LocalizedString.FACTION_A, LocalizedString.FACTION_B };
        private static readonly Enum[] NOT_IN_GALAXY_OPTION = new Enum[] { LocalizedString.FRIENDS };

        public override string ViewFilePath
        {
            get
            {
                return "LeaderBoard/LeaderBoardUI2D";
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            globalEventDispatcher.OnGalacticChanged += OnGalaxyChanged;
            // Ship changes reuse the same refresh and ignore the event argument.
            globalEventDispatcher.OnShipChanged += a => OnGalaxyChanged();
        }

        /// <summary>
        /// Replaces the selector items only when the option count differs. Every set has a distinct
        /// length, so a count change means a different set; for example, joining a faction turns 1
        /// item into 4 or 5.
        /// </summary>
        private void OnGalaxyChanged()
        {
            if (UIView != null)
            {
                // Reads the current item count from the first element bound to the selector.
                int oldCount = UIView.GetElements(LeaderboardUI2DElement.popup_leaderboard_type)[0].PopupList.items.Count;
                Enum[] newValues = GetLeaderboardOptions();
                if (newValues.Length != oldCount)
                {
                    UIView.SetPopupItems(LeaderboardUI2DElement.popup_leaderboard_type, newValues);
                }
            }
        }

        /// <summary>
        /// No faction gives Friends only; otherwise the Planet option is included only when
        /// ViewingPlanetId is not -1.
        /// </summary>
        private Enum[] GetLeaderboardOptions()
        {
            return GameContainer.Player.GalacticWar.Side == Faction.NONE ? NOT_IN_GALAXY_OPTION : (ViewingPlanetId == -1 ? NOT_LANDED_ON_PLANET_OPTIONS : LANDED_ON_PLANET_OPTIONS);
        }

        protected override void OnEnabled()
        {
            leaderboardListController = UIView.GetElements(LeaderboardUI2DElement.Items)[0].GetComponent<UIListLeaderboardViewController>();
            UIView.SetPopupItems(LeaderboardUI2DElement.popup_leaderboard_type, GetLeaderboardOptions());

            yourRankingView = UIView.GetSubView(LeaderboardUI2DElement.grp_your_ranking);
            yourRankingView.SetLabel(LeaderboardMemberViewElement.lbl_name, GameContainer.Player.PlayerName);

            // The avatar texture is set only when the lookup returns a non-null value.
            string avatar = GameContainer.Player.FacebookUserInfo.FacebookAvatar(150);
            if (avatar != null)
                yourRankingView.SetTexture(LeaderboardMemberViewElement.texture_your_avatar, avatar);

            // These placeholders stay until the first response overwrites the points and rank.
            yourRankingView.SetLabel(LeaderboardMemberViewElement.lbl_faction_points, "----");
            yourRankingView.SetLabel(LeaderboardMemberViewElement.lbl_rank_yellow, "-");
            yourRankingView.SetSprite(LeaderboardMemberViewElement.sprite_faction_icon, GameContainer.Player.GalacticWar.Side.GetFactionIcon(), false);

            // Clearing Initialized lets a later LoadLeaderboard run the setup again.
            UIView.SetButtonHandler(LeaderboardUI2DElement.btn_back, (a) => { Initialized = false; Destroy(); });

            UIView.SetButtonHandler(LeaderboardUI2DElement.btn_home, (a) => { Initialized = false; Destroy(); mechScenesManager.SwitchToMainMenuScene(); });
            UIView.SetElementActive(LeaderboardUI2DElement.lbl_loading_leaders, false);

            EnableSubViewsControllers();

        }

        private void OnSelectedLeadeboardType(UIElement element, object selectedValue)
        {
            // Ignored until setup completes, so any selection callback raised during Initialize
            // does not start a second request.
            if (Initialized)
            {
                // The items are the options' phrases (SetPopupItems localizes them).
                var selectedEnum = (LocalizedString)Array.Find(GetLeaderboardOptions(), option => global::Localization.instance.Get(option.ToString()) == selectedValue.ToString());
                LoadLeaderBoard(selectedEnum);
            }
        }

        /// <summary>
        /// Entry point after the popup is enabled. It records the type and maps each
        /// LeaderboardType value to its matching option; an unlisted value does nothing.
        /// </summary>
        public void LoadLeaderboard(LeaderboardType leaderboardType)
        {
            this.leaderboardType = leaderboardType;
            switch (this.leaderboardType)
            {
                case LeaderboardType.GALAXY:
                    Initialize(LocalizedString.GALAXY);
                    break;
                case LeaderboardType.PLANET:
                    Initialize(LocalizedString.PLANET);
                    break;
                case LeaderboardType.FRIENDS:
                    Initialize(LocalizedString.FRIENDS);
                    break;
                case LeaderboardType.FACTION_A:
                    Initialize(LocalizedString.FACTION_A);
                    break;
                case LeaderboardType.FACTION_B:
                    Initialize(LocalizedString.FACTION_B);
                    break;
            }
        }

        /// <summary>
        /// Installs the selector handler, selects the default option and loads it directly.
        /// Initialized is still false while SetSelectedItem runs, so any change callback it
        /// triggers is ignored and the board is requested once.
        /// </summary>
        private void Initialize(LocalizedString defaultOption)
        {
            if(Initialized)
            {
                Debug.LogError("Attempted to initalized leaderboard when it already was initialized?!");
                return;
            }
            UIView.SetOnSelectionChangedHandler(LeaderboardUI2DElement.popup_leaderboard_type, OnSelectedLeadeboardType);

            UIView.SetSelectedItem(LeaderboardUI2DElement.popup_leaderboard_type, defaultOption);
            LoadLeaderBoard(defaultOption);
            Initialized = true;
            Debug.Log("Initialzied Leaderboard2DUIController with option: " + defaultOption);
        }

        /// <summary>
        /// Disables the selector while a request is pending, so the user cannot start another load
        /// before the response arrives.
        /// </summary>
        private void UpdateViewLoadingState(bool isLoading)
        {
            UIView.SetElementEnabled(LeaderboardUI2DElement.popup_leaderboard_type, !isLoading);
            UIView.SetElementActive(LeaderboardUI2DElement.lbl_loading_leaders, isLoading);
        }

        /// <summary>
        /// Maps the option to a ranking filter and a planet id. Galaxy always uses GALAXY_PLANET_ID
        /// and Planet uses ViewingPlanetId. Friends and the factions use ViewingPlanetId only when
        /// the popup was opened with the PLANET type. Example: opened as PLANET on planet 12,
        /// choosing Friends loads allies for planet 12; opened as GALAXY, it loads allies for the
        /// galaxy id.
        /// </summary>
        private void LoadLeaderBoard(LocalizedString localizedString)
        {
            UpdateViewLoadingState(true);
            switch (localizedString)
            {
                case LocalizedString.GALAXY:
                    leaderboardService.LoadLeaderboardInfo(RankingFilter.ALL, LeaderboardService.GALAXY_PLANET_ID, OnReceivedLeaderboardInfo);
                    // Analytics receives both the opening type and the type now shown.
                    mechAnalyticsService.LogViewLeaderBoard(leaderboardType, LeaderboardType.GALAXY);
                    break;
                case LocalizedString.PLANET:
                    leaderboardService.LoadLeaderboardInfo(RankingFilter.ALL, ViewingPlanetId, OnReceivedLeaderboardInfo);
                    mechAnalyticsService.LogViewLeaderBoard(leaderboardType, LeaderboardType.PLANET);
                    break;
                case LocalizedString.FRIENDS:
                    mechAnalyticsService.LogViewLeaderBoard(leaderboardType, LeaderboardType.FRIENDS);
                    leaderboardService.LoadLeaderboardInfo(RankingFilter.ALLIES, leaderboardType == LeaderboardType.PLANET ? ViewingPlanetId : LeaderboardService.GALAXY_PLANET_ID, OnReceivedLeaderboardInfo);
                    break;
                case LocalizedString.FACTION_A:
                    mechAnalyticsService.LogViewLeaderBoard(leaderboardType, LeaderboardType.FACTION_A);
                    leaderboardService.LoadLeaderboardInfo(RankingFilter.FACTION_A, leaderboardType == LeaderboardType.PLANET ? ViewingPlanetId : LeaderboardService.GALAXY_PLANET_ID, OnReceivedLeaderboardInfo);
                    break;
                case LocalizedString.FACTION_B:
                    mechAnalyticsService.LogViewLeaderBoard(leaderboardType, LeaderboardType.FACTION_B);
                    leaderboardService.LoadLeaderboardInfo(RankingFilter.FACTION_B, leaderboardType == LeaderboardType.PLANET ? ViewingPlanetId : LeaderboardService.GALAXY_PLANET_ID, OnReceivedLeaderboardInfo);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the list with a new controller per entry, ranked from 1 in array order. It also
        /// fills in the player's own points and rank, showing - when the ranking is -1.
        /// </summary>
        private void OnReceivedLeaderboardInfo(RankingInfo yourRankingInfo, RankingInfo[] rankingInfos)
        {
            UpdateViewLoadingState(false);
            Debug.Log("Received ranking info: " + rankingInfos.Length);
            LeaderboardMemberInfoController[] items = new LeaderboardMemberInfoController[rankingInfos.Length];

            yourRankingView.SetLabel(LeaderboardMemberViewElement.lbl_faction_points, yourRankingInfo.points);
            yourRankingView.SetLabel(LeaderboardMemberViewElement.lbl_rank_yellow, yourRankingInfo.ranking == -1 ? "-" : yourRankingInfo.ranking.ToString());

            for (int i = 0; i < rankingInfos.Length; i++)
            {
                LeaderboardMemberInfoController controller = items[i] = viewControllerFactory.CreateViewController<LeaderboardMemberInfoController>();

                controller.SetRankingInfo(rankingInfos[i], i + 1);
                // Starting a battle from an entry closes this popup.
                controller.SetOnBattleClickedCallback(Destroy);
            }

            // Old entries are cleared even when the response is empty; AddItems is skipped in that
            // case.
            leaderboardListController.RemoveAllItems();

            if (items.Length > 0)
                leaderboardListController.AddItems(items);
        }
    }
}
