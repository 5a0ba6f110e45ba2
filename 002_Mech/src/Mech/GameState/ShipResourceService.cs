/*
 * Turns ship economy and mech management actions into client packets sent over the connection; no
 * server replies are handled here. Build and upgrade actions go through RequestBuild. It sends at
 * once while the ship has a free drone; otherwise it shows an out-of-drones popup that can
 * instant-finish the closest finished building and then send the original request. Instant
 * finishes share the closure from CreateInstantBuildAction, which checks diamonds when it runs,
 * then either sends CM_INSTANT_BUILD and logs the speedup or opens the diamond purchase popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mech.Analytics;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;

namespace Mech.GameState
{
	public class ShipResourceService
	{
		[Inject]
		private Connection connection;

		[Inject]
		private MechAnalyticsService mechAnalyticsService;

		[Inject]
		private MechPopupService mechPopupService;

		public void CollectGold(long collectorId)
		{
			var packet = new CM_COLLECT_GOLD
			{
				goldCollectorOid = collectorId
			};
			connection.SendPacket(packet);
		}

		public void UpgradeCollector(Ship ship, long collectorId)
		{
			RequestBuild(ship, () =>
			{
				var packet = new CM_UPGRADE_GOLD_COLLECTOR
				{
					goldCollectorOid = collectorId
				};
				connection.SendPacket(packet);
			});
		}

		public void UpgradeStorage(Ship ship, long storageId)
		{
			RequestBuild(ship, () =>
			{
				var packet = new CM_UPGRADE_GOLD_STORAGE
				{
					goldStorageOid = storageId
				};

				connection.SendPacket(packet);
			});
		}

		public void BuildCollector(Ship ship)
		{
			RequestBuild(ship, () =>
			{
				var packet = new CM_BUILD_GOLD_COLLECTOR
				{
					shipOid = ship.ShipUniqueId
				};
				connection.SendPacket(packet);
			});
		}

		public void BuildStorage(Ship ship)
		{
			RequestBuild(ship, () =>
			{
				var packet = new CM_BUILD_GOLD_STORAGE
				{
					shipOid = ship.ShipUniqueId
				};

				connection.SendPacket(packet);
			});
		}

		public void BuildShip(Ship ship, string newShipName, bool payDiamonds)
		{

			RequestBuild(ship, () =>
			{
				var packet = new CM_BUILD_SHIP
				{
					shipOid = ship.ShipUniqueId,
					shipName = newShipName,
					payDiamonds = payDiamonds
				};

				connection.SendPacket(packet);
			});

		}

		public void UpgradeShip(Ship ship)
		{
			RequestBuild(ship, () =>
			{
				var packet = new CM_SHIP_UPGRADE
				{
					shipOid = ship.ShipUniqueId
				};

				connection.SendPacket(packet);
			});
		}

		public void CollectSmallTokens(long shipOid)
		{
			var packet = new CM_COLLECT_SMALL_TOKENS
			{
				shipOid = shipOid
			};
			connection.SendPacket(packet);
		}

		public void BuildMech(long shipOid, long[] itemOids, string name, int slot)
		{
			CM_ASSEMBLE_MECH packet = new CM_ASSEMBLE_MECH();
			packet.shipOid = shipOid;
			packet.itemOids = itemOids;
			packet.name = name;
			packet.slot = slot;
			connection.SendPacket(packet);
		}

		public void DisassembleMech(long mechOid)
		{
			CM_DISASSEMBLE_MECH packet = new CM_DISASSEMBLE_MECH();
			packet.mechOid = mechOid;
			connection.SendPacket(packet);
		}

		internal void ReconfigureMech(MechPartsEquipSlot equipSlot, long inventoryItemOid, long mechOid)
		{
			EquippedMechPartUpdate packet = new EquippedMechPartUpdate();
			packet.equipSlot = equipSlot;
			packet.itemOid = inventoryItemOid;
			packet.mechOid = mechOid;
			connection.SendPacket(packet);
		}

		internal void ReorderMechs(Dictionary<int,PlayerMech> newOrder)
		{
			List<MechSlotInfoPacket> mechSlots = new List<MechSlotInfoPacket>();

			// Keys are slot numbers, and null entries are skipped. For example, {0: A, 1: null, 2:
			// B} sends [(A,0),(B,2)], in dictionary enumeration order.
			foreach(int i in newOrder.Keys)
			{
				var mech = newOrder[i];
				if(mech != null)
				{
					mechSlots.Add(new MechSlotInfoPacket
					{
						mechOid =mech.MechUniqueId,
						slot = i
					});
				}
			}

			var packet = new MechsOrderUpdate();
			packet.mechs = mechSlots.ToArray();
			connection.SendPacket(packet);
		}

		internal void UpgradeBuilding(BuildingType buildingType, Ship ship)
		{
			RequestBuild(ship, () =>
			{
				var packet = new CM_UPGRADE_BUILDING
				{
					type = buildingType,
					shipOid = ship.ShipUniqueId
				};
				connection.SendPacket(packet);
			});
		}

		private void RequestBuild(Ship ship,Action buildAction)
		{
			// For example, 2 builds in progress with 3 drones sends immediately; 3 of 3 goes to
			// the popup.
			if(ship.BuildingsInProgress < ship.TotalDrones)
			{
				buildAction();
				return;
			}

			Building buildingToFinish = ship.GetClosestFinishedBuilding();
			mechPopupService.DisplayOutOfDronesPopup(buildingToFinish, () =>
			{
				// If the building is already Idle when the popup callback runs, neither the
				// speedup nor the requested build is sent.
				if (buildingToFinish.BuildingStatus != BuildingStatus.Idle)
				{
					// Affordability is taken before the instant build. The requested build is sent
					// right after CM_INSTANT_BUILD, without waiting for the server's reply, and
					// only when the diamonds covered the cost at that moment.
					bool canAfford = GameContainer.Player.Diamonds >= buildingToFinish.InstantFinishCost;
					InstantBuildNoPrompt(buildingToFinish.BuildingType, buildingToFinish.CurrentTemplate.Lvl,
						buildingToFinish.ShipUniqueId, buildingToFinish.InstantFinishCost, buildingToFinish.UniqueId);
					if (canAfford)
					{
						buildAction();
					}
				}
			});
		}

		internal void InstantBuildNoPrompt(BuildingType buildingType, int buildingLevel, long shipOid, int instantFinishCost,
			long buildingOid = -1)
		{
			// Runs the instant-build closure with no confirmation popup.
			CreateInstantBuildAction(buildingType, buildingLevel, shipOid, instantFinishCost, buildingOid)();
		}

		internal void InstantBuild(BuildingType buildingType, int buildingLevel, long shipOid, int instantFinishCost,
			long buildingOid = -1)
		{
			var buildAction = CreateInstantBuildAction(buildingType, buildingLevel, shipOid, instantFinishCost, buildingOid);

			// A zero cost skips the diamond confirmation; otherwise the closure runs only when the
			// player confirms the spend.
			if (instantFinishCost == 0)
			{
				buildAction();
			}
			else
			{
				mechPopupService.DisplayDiamondSpendConfirm(instantFinishCost, LocalizedString.BTN_SPEED_UP, DiamondPurchaseInitiator.SPEED_UP, buildAction);
			}
		}

		private Action CreateInstantBuildAction(BuildingType buildingType, int buildingLevel, long shipOid, int instantFinishCost,
			long buildingOid = -1)
		{
			return () =>
			{
				// Diamonds are checked when the closure runs, not when it is created, so spending
				// between creation and confirmation is taken into account.
				if (GameContainer.Player.Diamonds < instantFinishCost)
				{
					mechPopupService.DisplayDiamondPurchasePopup(DiamondPurchaseInitiator.SPEED_UP);
				}
				else
				{
					var packet = new CM_INSTANT_BUILD
					{
						shipOid = shipOid,
						buildingOid = buildingOid,
						type = buildingType
					};
					connection.SendPacket(packet);

					// The speedup is logged only when the packet is actually sent.
					mechAnalyticsService.LogSpeedup(buildingType, buildingLevel, instantFinishCost);
				}
			};
		}

		public void RenameMech(long mechUniqueId, string newName)
		{
			var packet = new CM_MECH_CHANGE_NAME
			{
				mechOid = mechUniqueId,
				newName = newName
			};
			connection.SendPacket(packet);
		}
	}
}
