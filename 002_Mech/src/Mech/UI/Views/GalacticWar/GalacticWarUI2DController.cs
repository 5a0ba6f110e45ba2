/*
 * Drives the galactic war screen and switches between the galaxy map and the planet info subview.
 * A galaxy status subview is registered alongside them. EnablePlanetInfo is the single switch: it
 * toggles the three elements and records isInPlanetView, which the back button reads. In planet
 * view, Back returns to the map; on the map, it leaves for the main menu. Opening the bulletin
 * hides the map until that panel's close callback restores it. A task registered on each enable
 * updates the war countdown label every second.
 */
using MilaDex.Toolbox.Util;
using Mech.GameData;
using Mech.SceneControllers;
using Mech.UI.Popup;
using Mech.UI.Views.Common;
using Mech.UI.Views.GalacticWar.Bulletin;
using Mech.UI.Views.Leaderboard;
using Mech.UI.Views.Misc.Help;
using Toolbox.DependencyInjection;
using Toolbox.Util;
using UnityEngine;
using Mech.UI.Localization;
using Toolbox.UI;

namespace Mech.UI.Views.GalacticWar {
    public class GalacticWarUI2DController : ViewController {

        public override string ViewFilePath {
            get { return "GalacticWar/GalacticWarUI2D"; }
        }

        [Inject] private MechScenesManager mechScenesManager;
        [Inject] private MechPopupService mechPopupService;
        [Inject] private TaskManager taskManager;

        [Inject] private GalaxyWarStatus2DUIController galaxyWarStatus2DuiController;
        [Inject] private PlanetInfoViewController planetInfoViewController;

        protected override void InitializeController() {
            RegisterSubViewController(galaxyWarStatus2DuiController, GalacticWarUI2DElement.subview_galaxy_war_status);
            RegisterSubViewController(planetInfoViewController, GalacticWarUI2DElement.subview_planet_info);
            // When planet info reports that it is leaving, the map and its HUD are shown again.
            planetInfoViewController.OnLeavePlanetInfo += () => {
                EnablePlanetInfo(false);
            };
        }

        /// <summary>
        /// True only while planet info is shown. It is written by EnablePlanetInfo and cleared by
        /// BackButtonClicked.
        /// </summary>
        private bool isInPlanetView;

        protected override void OnEnabled() {
            base.OnEnabled();

            // Each enable starts on the map with planet info hidden. isInPlanetView is reset
            // here.
            EnablePlanetInfo(false);

            // Handlers are bound on every enable, against the current UIView.
            this.UIView.SetButtonHandler(GalacticWarUI2DElement.btn_back, BackButtonClicked)
                .SetButtonHandler(GalacticWarUI2DElement.btn_log, (a) => {
                    mechPopupService.DisplayErrorPopupController(new ToolboxScripts.UI.LocalizedMessage(LocalizedString.LBL_NOT_IMPLEMENTED_YET), null);
                }).SetButtonHandler(GalacticWarUI2DElement.btn_war_rewards, (a) => {
                    mechPopupService.DisplayWarRewardsInfoPopup();
                }).SetButtonHandler(GalacticWarUI2DElement.btn_rankings, (a) => {
                    mechPopupService.DisplayLeaderboard(LeaderboardType.GALAXY, -1);
                }).SetButtonHandler(GalacticWarUI2DElement.btn_bulletin, (a) => {
                    // Both the war HUD and the map are hidden while the bulletin panel is open.
                    this.UIView.ShowElement(GalacticWarUI2DElement.ui_gw, false);
                    this.UIView.ShowElement(GalacticWarUI2DElement.grp_galactic_map, false);

                    mechGame.EnablePanel<BulletinViewController>(null, () => {
                        // The close callback may run after this view has gone away, so it touches
                        // elements only when UIView still exists.
                        if (this.UIView != null) {
                            this.UIView.ShowElement(GalacticWarUI2DElement.ui_gw, true);
                            this.UIView.ShowElement(GalacticWarUI2DElement.grp_galactic_map, true);
                        }
                    });
                })
                .SetButtonHandler(GalacticWarUI2DElement.btn_help_galaxy_map, (element) => {
                    mechPopupService.DisplayHelpPopup(HelpType.GALAXY);
                });

            // A new repeating task is added on every enable. UpdatWarTimeLeft hands IsEnabled back
            // to the task manager each tick, so it reports false once the view is disabled.
            taskManager.AddRepetableTask(UpdatWarTimeLeft, 1000L, true); // One second updates
        }

        private void BackButtonClicked(UIElement element) {
            // The first press in planet view only clears the flag and calls GoBackToMap. A second
            // press, from the map, switches to the main menu scene.
            if (isInPlanetView) {
                isInPlanetView = false;
                planetInfoViewController.GoBackToMap();
            } else {
                mechScenesManager.SwitchToMainMenuScene(null);
            }
        }

        /// <summary>
        /// The planet is passed to the planet info subview in every case, even when the map stays
        /// shown.
        /// </summary>
        public void SetSelectedPlanet(Assets.Scripts.Mech.Model.Galaxy.Planet selectedPlanet) {
            // The planet info takes only planets in conflict; the map stays for the others.
            EnablePlanetInfo(selectedPlanet.Status == global::Mech.Model.Galaxy.GalacticPlanetsStatus.IN_CONFLICT);

            planetInfoViewController.SetSelectedPlanet(selectedPlanet);
        }

        /// <summary>
        /// Planet info and the two map groups are always set to opposite states, so exactly one
        /// side is active.
        /// </summary>
        private void EnablePlanetInfo(bool enable) {
            isInPlanetView = enable;
            this.UIView.SetElementActive(GalacticWarUI2DElement.subview_planet_info, enable)
                    .SetElementActive(GalacticWarUI2DElement.grp_galactic_map_hud, !enable)
                    .SetElementActive(GalacticWarUI2DElement.grp_galactic_map, !enable);
        }

        private bool UpdatWarTimeLeft() {
            if (IsEnabled) {
                // The remaining time is EndTime minus the current server time, formatted by
                // FormatDHMS. The label is written only while the view is enabled.
                long timeLeft = GameContainer.Player.GalacticWar.EndTime - DateUtil.ServerTime.GetServerTime();
                this.UIView.SetLabel(GalacticWarUI2DElement.lbl_galaxy_war_time_left, Util.StringUtil.FormatDHMS(timeLeft, false));
            }

            return IsEnabled;
        }
    }
}
