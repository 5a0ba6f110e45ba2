/*
 * Turns game events and server packets into analytics calls. Initialize subscribes to dispatcher
 * events for upgrades, gold collection and research, and to the wrapper's quit event. Packet
 * listeners report ship purchases and logins. On quit, it logs each ship's fuel and storage state,
 * then holds the quit back while queued events are force-submitted.
 */
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Network;
using Mech.Network.Packets;
using Mech.StaticData;
using Toolbox.DependencyInjection;
using Toolbox.Network.Packets;
using Toolbox.Unity;
using UnityEngine;

namespace Mech.Analytics
{
	public class DataUpdateAnalyticsService : InitializeDependency
	{
		[Inject]
		private GlobalEventDispatcher globalEventDispatcher;
		[Inject]
		private MechAnalyticsService mechAnalyticsService;
		[Inject]
		private MonoBehaviourWrapper monoBehaviourWrapper;

		/// <summary>
		/// Set on the first quit, so a later quit event skips the reporting and the CancelQuit call
		/// and the application can close.
		/// </summary>
		private bool quitSubmitted;

		public void Initialize() {
			globalEventDispatcher.OnGoldCollectorUpgradeFinished += OnGoldCollectorUpgradeFinished;
			globalEventDispatcher.OnGoldStorageUpgradeFinished += OnGoldStorageUpgradeFinished;
			globalEventDispatcher.OnBuildingUpgradeFinished += OnBuildingUpgradeFinished;
			globalEventDispatcher.OnShipUpgradeFinished += OnShipUpgradeFinshed;
			globalEventDispatcher.OnGoldCollected += OnGoldCollected;
			globalEventDispatcher.OnUpdatedTechnology += OnUpdatedTechnology;
			this.monoBehaviourWrapper.OnApplicationQuitEvent += OnApplicationQuit;
		}

		private void OnApplicationQuit()
		{
			if (quitSubmitted)
			{
				return;
			}
			quitSubmitted = true;
			// Ships are numbered by their order in Player.Ships, starting at 0; nothing is logged
			// when no player is loaded.
			var shipIndex = 0;
			if (GameContainer.Player != null)
			{
				foreach (var ship in GameContainer.Player.Ships)
				{
					mechAnalyticsService.LogExitFuelInfo(shipIndex, ship.FuelGenerator.CurrentTemplate.Lvl, ship.Fuel);
					mechAnalyticsService.LogExitShipInfo(shipIndex, ship.CurrentTemplate.Lvl, ship.GoldInStorages);
					shipIndex++;
				}
			}
			// Unity's CancelQuit holds this quit back while the queued events are force-submitted,
			// and QUITONSUBMIT is set before the submit starts.
			Application.CancelQuit();
			GA_Queue.QUITONSUBMIT = true;
			GA_Queue.ForceSubmit();
		}

		private void OnGoldCollectorUpgradeFinished (GoldCollector goldCollector) {
			mechAnalyticsService.LogUpgrade (BuildingType.GOLD_COLLECTOR, goldCollector.CurrentTemplate.Lvl);
		}
		
		private void OnGoldStorageUpgradeFinished (GoldStorage goldStorage) {
			mechAnalyticsService.LogUpgrade (BuildingType.GOLD_STORAGE, goldStorage.CurrentTemplate.Lvl);
		}
		
		private void OnBuildingUpgradeFinished (Building building) {
			mechAnalyticsService.LogUpgrade (building.BuildingType, building.CurrentTemplate.Lvl);
		}
		
		private void OnShipUpgradeFinshed (Ship ship) {
			mechAnalyticsService.LogUpgrade(BuildingType.SHIP, ship.Template.Lvl);
		}
		
		private void OnGoldCollected (int goldCollected, long collectorOid)
		{
			var goldCollector = GameContainer.Player.SelectedShip.GetGoldCollector(collectorOid);
			// Reports the collected share of the collector's maximum: 50 collected of a maximum of
			// 200 gives 0.25. The float casts avoid integer division, which would give 0.
			mechAnalyticsService.LogCollection (CollectType.CREDITS, (float)goldCollected / (float) goldCollector.goldProducer.getMaxValue());
		}

		private void OnUpdatedTechnology(Ship ship, Mech.StaticData.TechnologyTemplate oldTechnology, Mech.StaticData.TechnologyTemplate newTechnology)
		{
			mechAnalyticsService.LogResearch(newTechnology.Name, newTechnology.Lvl);
		}

		[PacketListener]
		private void OnReceivedBuildResult (SM_BUILD_RESULT packet)
		{
			// Only a successful build of type SHIP counts as a ship purchase.
			if (packet.type == BuildingType.SHIP && packet.result == BuildResult.SUCCESS) {
				mechAnalyticsService.LogBuyShip ();
			}
		}

		[PacketListener]
		private void OnReceivedAuthResult (SM_AUTH_RESPONSE packet)
		{
			mechAnalyticsService.LogLoginWithAccount (packet.authResponse);	
		}
	}
}
