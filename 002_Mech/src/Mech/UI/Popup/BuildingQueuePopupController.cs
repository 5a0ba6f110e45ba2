/*
 * Lists every ship and building, across all of the player's ships, whose build end time is later
 * than the player's last building check time. It also shows active versus total drones for the
 * selected ship. Enabling builds the list and then stamps the check time with the server time, and
 * closing stamps it again. While the popup is open, the list is rebuilt on ship switches and the
 * drone label is refreshed on each tick; OnDisabled removes both handlers.
 */
using System.Collections.Generic;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.UI.Views;
using Mech.UI.Views.MainMenu;
using Mech.UI.Views.MainMenu.BuildingQueue;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.UI.Popup;
using MilaDex.Toolbox.Util;
using UnityEngine;

namespace Mech.UI.Popup
{
    public class BuildingQueuePopupController : PopupController
    {
        [Inject]
        private ViewControllerFactory viewControllerFactory;

        [Inject]
        private GlobalEventDispatcher ged;

        public override string ViewFilePath
        {
            get { return "Popups/BuildingQueuePopup"; }
        }

        protected override void OnEnabled()
        {
            UIView.SetButtonHandler(BuildingQueuePopupElement.btn_close, element =>
            {
                UpdateLastBuildCheckTime();

                Destroy();
            });

            InitiateBuildingQueue();

            // The handlers are added on every enable and removed in OnDisabled; without that
            // removal, each reopen would stack one more subscription.
            ged.OnSwitchedShip += RebuildList;
            ged.OnTick += UpdateUI;
        }

        protected override void OnDisabled()
        {
            ged.OnSwitchedShip -= RebuildList;
            ged.OnTick -= UpdateUI;
        }

        public void InitiateBuildingQueue()
        {
            // Order matters: the list is built against the previous check time, and only then is
            // the time moved to now. Example: with the last check at 100, now at 200 and a
            // building that ended at 150, the test 150 > 100 lists the building; stamping first
            // would test 150 > 200 and drop it.
            RebuildList();
            UpdateLastBuildCheckTime();
        }

        public void UpdateLastBuildCheckTime()
        {
            GameContainer.Player.LastBuildingCheckTime = DateUtil.ServerTime.GetServerTime();
        }

        private void UpdateUI()
        {
            int buildingInProgress = GameContainer.Player.BuildingsInProgress;
            int totalDrones = GameContainer.Player.SelectedShip.TotalDrones;
            // The label is set only from ticks, not on enable. For example, 5 total drones with 2
            // buildings in progress shows 3 of 5.
            int activeDrones = totalDrones - buildingInProgress;

            UIView.SetLabel(BuildingQueuePopupElement.lbl_active_drones, activeDrones, totalDrones);
        }

        private void RebuildList()
        {
            UIListBuildingQueueViewController list = UIView.GetComponent<UIListBuildingQueueViewController>(BuildingQueuePopupElement.uilist_building_queue);
            // Clearing first makes a rebuild on ship switch replace the entries rather than append
            // to them.
            list.RemoveAllItems();
            list.AddItems(GetElements().ToArray());
        }

        private List<BuildingQueueEntryDynamicController> GetElements()
        {
            List<BuildingQueueEntryDynamicController> elements = new List<BuildingQueueEntryDynamicController>();

            foreach (Ship ship in GameContainer.Player.Ships)
            {
                if (ship != null)
                {
                    // The ship itself is always checked; its buildings only when the ship is not
                    // being built for the first time.
                    CreateController(elements, ship);

                    if (ship.BuildingStatus != BuildingStatus.Building)
                    {
		                foreach (GoldCollector collector in ship.GoldCollectors.Values)
		                {
		                    CreateController(elements, collector);
		                }

		                foreach (GoldStorage storage in ship.GoldStorages.Values)
		                {
		                    CreateController(elements, storage);
		                }

		                // These single buildings go straight to CreateController, which reads
		                // BuildEndTime, so each must be non-null once the ship is past its first
		                // build.
		                CreateController(elements, ship.ResearchCenter);
		                CreateController(elements, ship.CrewQuarter);
		                CreateController(elements, ship.FuelGenerator);
		                CreateController(elements, ship.Hangar);
		                CreateController(elements, ship.Warehouse);
	                }
                }
            }

            return elements;
        }

        private void CreateController(List<BuildingQueueEntryDynamicController> elements, Building building)
        {
            // The comparison is strictly later, so a building that ended exactly at the last check
            // time is left out.
            if (building.BuildEndTime > GameContainer.Player.LastBuildingCheckTime)
            {
                BuildingQueueEntryDynamicController newController = viewControllerFactory.CreateViewController<BuildingQueueEntryDynamicController>();

                newController.Building = building;

                elements.Add(newController);
            }
        }
    }
}
