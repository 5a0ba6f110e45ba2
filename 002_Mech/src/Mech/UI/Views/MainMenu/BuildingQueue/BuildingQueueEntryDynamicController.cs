/*
 * Shows one building-queue entry: building name, level and owning ship's type name, plus either a
 * finished group or an in-progress group with a timer and progress bar. Setting Building and
 * enabling the view both call UpdateUI. While enabled, each global tick calls UpdateStatus. The
 * speed-up button asks ShipResourceService for an instant build, passing the building's type,
 * level, ship id, instant-finish cost and id. BuildEndTime supplies the queue list's sort key.
 */
using Mech.GameData;
using Mech.GameState;
using Mech.Model.Ship;
using Mech.UI.Localization;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using UI.View;
using UnityEngine;

namespace Mech.UI.Views.MainMenu.BuildingQueue {

    public class BuildingQueueEntryDynamicController : DynamicViewController {
        [Inject]
        private GlobalEventDispatcher ged;

        [Inject]
        private ShipResourceService shipResourceService;

        private Building building;
        private float lastProgress = -1;

        public Building Building {
            get {
                return building;
            }
            set {
                building = value;
                UpdateUI();
            }
        }

        public override string ViewFilePath {
            get { return "Misc/BuildingQueueEntry"; }
        }

        /// <summary>
        /// Returns -1 when no building is set; in the queue list's ascending sort that places the
        /// entry before any larger end time.
        /// </summary>
        public long BuildEndTime {
            get { return building == null ? -1 : building.BuildEndTime; }
        }

        protected override void OnEnabled() {
            base.OnEnabled();
            UIView.SetButtonHandler(BuildingQueueEntryUI2DElement.btn_speed_up, a => OnSpeedUpClicked());
            UpdateUI();
            ged.OnTick += UpdateStatus;
        }

        protected override void OnDisabled() {
            base.OnDisabled();
            ged.OnTick -= UpdateStatus;
        }

        private void OnSpeedUpClicked() {
            shipResourceService.InstantBuild(building.BuildingType, building.BuildingTemplate.Lvl, building.ShipUniqueId, building.InstantFinishCost, building.UniqueId);
        }

        private void UpdateUI() {
            // Building may be assigned before the view exists; OnEnabled calls this again, so
            // returning early loses nothing.
            if (UIView == null || building == null) {
                return;
            }

            UIView.SetLabel(BuildingQueueEntryUI2DElement.lbl_building_name, building.BuildingTemplate.Name);
            UIView.SetLabel(BuildingQueueEntryUI2DElement.lbl_building_lvl, building.BuildingTemplate.Lvl);
            UIView.SetLabel(BuildingQueueEntryUI2DElement.lbl_ship_name, GetShipName());
            UpdateStatus();
        }

        private void UpdateStatus() {
            if (UIView == null || building == null || lastProgress == building.BuildProgress) {
                return;
            }
            // Idle counts as finished: grp_build_finished shows for Idle and grp_build_in_progress
            // for every other status.
            bool isIdle = building.BuildingStatus == BuildingStatus.Idle;
            UIView.ShowElement(BuildingQueueEntryUI2DElement.grp_build_finished, isIdle);
            UIView.ShowElement(BuildingQueueEntryUI2DElement.grp_build_in_progress, !isIdle);
            UIView.SetLabel(BuildingQueueEntryUI2DElement.lbl_timer, building.BuildingTimer);
            UIView.SetValue(BuildingQueueEntryUI2DElement.pb_build, building.BuildProgress);
        }

        private LocalizedString GetShipName() {
            // The ship is looked up on GameContainer.Player by the building's ShipUniqueId.
            Ship ship = GameContainer.Player.GetShip(building.ShipUniqueId);
            return ship.Template.ShipTypeName;
        }
    }
}
