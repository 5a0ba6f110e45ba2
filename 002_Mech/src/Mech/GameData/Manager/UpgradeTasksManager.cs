/*
 * Drives a repeating tick that advances building progress and resource production for each ship of
 * the logged-in player and turns changes into dispatcher events. Initialize registers
 * ExecuteProgress with the task manager at an interval of 1000. Each run handles building progress
 * first and production second, and it raises Tick even while no player exists.
 */
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.Production;
using Toolbox.DependencyInjection;
using Toolbox.Util;

namespace Mech.GameData.Manager
{
    public class UpgradeTasksManager : InitializeDependency
    {
        [Inject]
        private TaskManager taskManager;
        [Inject]
        private GlobalEventDispatcher globalEventDispatcher;
        [Inject]
        private ResourceProductionService productionService;

        public void Initialize()
        {
            taskManager.AddRepetableTask(ExecuteProgress, 1000);
        }

        private bool ExecuteProgress()
        {
            if (GameContainer.Player != null) // Can be called before login
            {
                HandleBuildingProgress();
                HandleProductionUpdate();
            }

            // Tick is raised on every run, whether or not a player is logged in.
            globalEventDispatcher.Tick();

            return true;
        }

        private void HandleProductionUpdate() {
            // One server time value is used for every producer in this pass, so all ships advance
            // to the same moment.
            var time = MilaDex.Toolbox.Util.DateUtil.ServerTime.GetServerTime();

            foreach (var ship in GameContainer.Player.Ships) {
                var shipUpdated = false;
                // Fuel Generator
                shipUpdated |= productionService.UpdateCurrentValue(ship.FuelGenerator.FuelProducer, time);                
                // ShipChanged fires only when the fuel producer reports a change; gold collectors
                // raise their own events below.
                if (shipUpdated) {
                    globalEventDispatcher.ShipChanged(ship);
                }

                // Gold Collectors
                foreach(var goldCollector in ship.GoldCollectors.Values) {
                    if (productionService.UpdateCurrentValue(goldCollector.goldProducer, time)) {
                        globalEventDispatcher.GoldCollectorChanged(goldCollector);
                    
                    }
                }

            }

        }

        private void HandleBuildingProgress()
        {
            foreach (var ship in GameContainer.Player.Ships)
            {
                // The ship goes through the same progress check as its buildings; Idle on a
                // reported tick means its upgrade has just finished.
                if (HandleBuildingProgress(ship))
                {
                    globalEventDispatcher.ShipChanged(ship);
                    if (ship.BuildingStatus == BuildingStatus.Idle)
                    {
                        globalEventDispatcher.ShipUpgradeFinished(ship);
                    }
                }

                foreach (GoldCollector goldCollector in ship.GoldCollectors.Values)
                {
                    if (HandleBuildingProgress(goldCollector))
                    {
                        globalEventDispatcher.GoldCollectorChanged(goldCollector);

                        if (goldCollector.BuildingStatus == BuildingStatus.Idle)
                        {
                            globalEventDispatcher.GoldCollectorUpgradeFinished(goldCollector);
                        }
                    }
                }

                foreach (GoldStorage goldStorage in ship.GoldStorages.Values)
                {
                    if (HandleBuildingProgress(goldStorage))
                    {   
                        globalEventDispatcher.GoldStorageChanged(goldStorage);

                        if (goldStorage.BuildingStatus == BuildingStatus.Idle)
                        {
                            globalEventDispatcher.GoldStorageUpgradeFinished(goldStorage);
                        }
                    }
                }
                HandleMiscBuildingUpdate(ship.ResearchCenter);
                HandleMiscBuildingUpdate(ship.CrewQuarter);
                HandleMiscBuildingUpdate(ship.FuelGenerator);
                HandleMiscBuildingUpdate(ship.Warehouse);
                HandleMiscBuildingUpdate(ship.Hangar);
            }
        }

        /// <summary>
        /// Misc buildings share one pair of generic change and finish events instead of
        /// type-specific ones.
        /// </summary>
        private void HandleMiscBuildingUpdate(Building building)
        {
            if (HandleBuildingProgress(building))
            {
                globalEventDispatcher.BuildingChanged(building);

                if (building.BuildingStatus == BuildingStatus.Idle)
                {
                    globalEventDispatcher.BuildingUpgradeFinished(building);
                }
            }
        }


        private bool HandleBuildingProgress(Building building)
        {
            // Send event while the building is in progress and once more when it has finished
            bool inProgress = (building.BuildingStatus != BuildingStatus.Idle);
            // HasProgress holds the previous tick's state. Trace: while upgrading this returns
            // true and sets HasProgress. On the first idle tick it still returns true once, clears
            // HasProgress and lets callers fire the finish event. Later ticks return false. A
            // building that starts and finishes between two ticks while HasProgress is false is
            // never reported.
            bool reportProgress = inProgress || building.HasProgress;

            building.HasProgress = inProgress;
            return reportProgress;
        }
    }
}
