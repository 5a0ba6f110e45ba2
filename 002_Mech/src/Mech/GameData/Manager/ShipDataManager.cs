/*
 * Keeps the client's model of the player's ships in step with server packets. Info packets create
 * ships, gold collectors and gold storages when their ids are unknown and otherwise refresh them.
 * Update packets only refresh objects that already exist. Every level change goes through
 * setBuildingTemplates, which pairs the table template for the current level with the one a level
 * below. After each model change an event is raised on the global dispatcher, and build, upgrade,
 * rename and refuel results become those events or popups. Selected power-ups are checked against
 * the inventory and sent back to the server when they must change.
 */
using Mech.Model.Inventory;
using Mech.Config;
using System.Collections.Generic;
using Mech.Model.Ship;
using Mech.Model.Ship.Technology;
using Mech.Model.MechParts;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI;
using Mech.UI.Localization;
using Mech.UI.Popup;
using ToolboxScripts.UI;
using Mech.Facebook;
using Toolbox.Network;
using Toolbox.Network.Packets;
using UnityEngine;
using Toolbox.DependencyInjection;
using Mech.SocialPlatforms.Facebook.OpenGraph;

namespace Mech.GameData.Manager
{
    /// <summary>
    /// Packet handlers are the methods marked PacketListener; the injected fields are used by every
    /// handler, and Initialize adds the reaction to finished ship upgrades.
    /// </summary>
    public class ShipDataManager : InitializeDependency
    {
        [Inject]
        private Connection connection;
        [Inject]
        private StaticDataLoader staticDataLoader;
        [Inject]
        private MechPartFactory _mechPartFactory;
        [Inject]
        private GlobalEventDispatcher globalEventDispatcher;
        [Inject]
        private MechFactory mechFactory;
        [Inject]
        private MechPopupService popupService;
        [Inject]
        private FacebookService facebookService;

        /// <summary>
        /// Subscribes once, so ship upgrades that finish before this runs produce no reward. Ship
        /// level 1 gets no reward popup, every higher level shows one with the level and the
        /// configured diamond value, and levels 4 and 8 also publish an Open Graph action.
        /// </summary>
        public void Initialize()
        {
            globalEventDispatcher.OnShipUpgradeFinished += ship =>
            {
                int lvl = ship.Template.Lvl;
                if (lvl > 1) // Ship lvl1 is empty
                {
                    int diamondReward = GameContainer.ClientConfig.Get<int>(ClientConfigKey.DIAMONDS_REWARD_PER_SHIP_LVL);
                    popupService.DisplayShipUpgradeRewardPopup(lvl, diamondReward);
                }

                if (lvl == 4 || lvl == 8)
                {
                    facebookService.PublishOpenGraphAction(FbOpenGraphAction.CreateLeveledUpShip(lvl));
                }
            };
        }

        #region Gold Collectors
        [PacketListener]
        private void OnGoldCollectorInfoPacket(GoldCollectorInfoPacket packet)
        {
            // An unseen collector id means a new building. It is built from the packet and stored
            // in its ship's collector dictionary under the key equal to the current count, which
            // continues the 0..n-1 numbering from CreateGoldCollectors (3 collectors gives key 3).
            GoldCollector goldCollector = GameContainer.FindGoldCollector(packet.goldCollectorOid);
            if (goldCollector == null)
            {
                goldCollector = CreateGoldCollector(packet);
                var collectors = GameContainer.Player.GetShip(packet.shipOid).GoldCollectors;
                collectors[collectors.Count] = goldCollector;
            }
            else
            {
                // Known collector: the info packet refreshes the same three things the update
                // packet sets, namely level templates, production data and build end time.
                setBuildingTemplates(goldCollector, packet.lvl, staticDataLoader.DATA.GoldCollectorsData.GoldCollectorList);
                goldCollector.goldProducer.data = packet.goldData;
                goldCollector.BuildEndTime = packet.buildEndTime;
            }
            // Raised for both the created and the refreshed collector.
            globalEventDispatcher.GoldCollectorChanged(goldCollector);
        }


        [PacketListener]
        private void OnGoldCollectorUpdatePacket(GoldCollectorUpdatePacket packet)
        {
            GoldCollector goldCollector = GameContainer.FindGoldCollector(packet.goldCollectorOid);
            // Updates for a collector not yet created by an info packet are dropped without any
            // event.
            if (goldCollector != null)
            {
                setBuildingTemplates(goldCollector, packet.lvl, staticDataLoader.DATA.GoldCollectorsData.GoldCollectorList);
                goldCollector.goldProducer.data = packet.goldData;
                goldCollector.BuildEndTime = packet.buildEndTime;

                globalEventDispatcher.GoldCollectorChanged(goldCollector);
            }
        }

        #endregion

        #region Gold Storage

        [PacketListener]
        private void OnGoldStorageInfoPacket(GoldStorageInfoPacket packet)
        {
            // Starts true so a newly created storage always raises GoldCountChanged; for a known
            // storage it is recomputed from the stored amount.
            bool goldUpdated = true;
            GoldStorage goldStorage = GameContainer.FindGoldStorage(packet.goldStorageOid);
            if (goldStorage == null)
            {
                goldStorage = CreateGoldStorage(packet);
                var storages = GameContainer.Player.GetShip(packet.shipOid).GoldStorages;
                storages[storages.Count] = goldStorage;
            }
            else
            {
                setBuildingTemplates(goldStorage, packet.lvl, staticDataLoader.DATA.GoldStorageData.GoldStorageList);
                // Compared before overwriting, so GoldCountChanged fires only when the amount
                // moved; 500 followed by 500 raises GoldStorageChanged alone.
                goldUpdated = goldStorage.GoldStored != packet.gold;
                goldStorage.GoldStored = packet.gold;
                goldStorage.BuildEndTime = packet.buildEndTime;
            }

            // The storage event always comes before the gold count event.
            globalEventDispatcher.GoldStorageChanged(goldStorage);
            if (goldUpdated)
            {
                globalEventDispatcher.GoldCountChanged();
            }
        }

        [PacketListener]
        private void OnGoldStorageUpdatePacket(GoldStorageUpdatePacket packet)
        {
            // As with collector updates, storages not yet created by an info packet are ignored.
            GoldStorage goldStorage = GameContainer.FindGoldStorage(packet.goldStorageOid);
            if (goldStorage != null)
            {
				setBuildingTemplates(goldStorage, packet.lvl, staticDataLoader.DATA.GoldStorageData.GoldStorageList);
				
                bool goldUpdated = goldStorage.GoldStored != packet.gold;
                goldStorage.GoldStored = packet.gold;
                goldStorage.BuildEndTime = packet.buildEndTime;

                globalEventDispatcher.GoldStorageChanged(goldStorage);
                if (goldUpdated)
                {
                    globalEventDispatcher.GoldCountChanged();
                }
            }
        }

        #endregion

        #region Ship
        [PacketListener]
        private void OnReceivedShipInfo(ShipInfoPacket shipInfoPacket)
        {
            // Create ship if new
            Ship ship = GameContainer.Player.GetShip(shipInfoPacket.shipOid);
            // First info packet for this ship: sub-buildings, storages and mechs are built from
            // the packet's lists, and the ship is added to Player.Ships only after all of them
            // exist.
            if (ship == null)
            {
                ship = new Ship(shipInfoPacket.shipOid, 
                    CreateGoldCollectors(shipInfoPacket.collectors), 
                    CreateGoldStorages(shipInfoPacket.storages), 
                    CreateMechs(shipInfoPacket.mechs),
                    shipInfoPacket.shieldExpireTimeMs,
                    shipInfoPacket.smallTokens,
                    shipInfoPacket.buildEndTime,
                    shipInfoPacket.currentPlanetId,
                    shipInfoPacket.focusRegenMod,
                    shipInfoPacket.fuelRegenMod,
	                shipInfoPacket.goldProductionMod,
	                shipInfoPacket.buildTimeMod);

                // Runs before the ship is added to Player.Ships, so UpdatedTechnology listeners
                // fire while GetShip cannot find this ship yet.
                ship.ShipTechnologies = CreateShipTechnologies(ship, shipInfoPacket);
                ship.ResearchCenter = CreateResearchCenter(ship, shipInfoPacket);
                ship.FuelGenerator = CreateFuelGenerator(ship, shipInfoPacket);
                ship.Warehouse = CreateWarehouse(ship, shipInfoPacket);
                ship.CrewQuarter = CreateCrewQuarter(ship, shipInfoPacket);
                ship.Hangar = CreateHangar(ship, shipInfoPacket);

                GameContainer.Player.Ships.Add(ship);
            }
			
    		// Runs for new and known ships alike. For a known ship only level templates, shield,
    		// build end, technology points and drones are refreshed here, while tokens, planet and
    		// modifiers are set only by ShipUpdatePacket.
    		setBuildingTemplates(ship, shipInfoPacket.lvl, staticDataLoader.DATA.ShipData.ShipList);
	    	ship.ShieldExpireTimeMs = shipInfoPacket.shieldExpireTimeMs;
            ship.BuildEndTime = shipInfoPacket.buildEndTime;

            ship.TechnologyPoints = shipInfoPacket.technologyPoints;
            ship.AdditionalDrones = shipInfoPacket.additionalBuildDrones;

            // Select this ship if it is the first one
            if (GameContainer.Player.Ships.Count == 1)
            {
                // Checked on every ship info, so while the player has exactly one ship the
                // selection is set to index 0, and later ships leave the selection unchanged.
                GameContainer.Player.SelectedShipIndex = 0;
            }

            globalEventDispatcher.ShipChanged(ship);
        }

        [PacketListener]
        private void OnShipUpdatePacket(ShipUpdatePacket packet)
        {
            Ship ship = GameContainer.Player.GetShip(packet.shipOid);
            // Only ships created by a ShipInfoPacket can be updated; UpdateMiscBuildings below
            // relies on the buildings that path created.
            if(ship == null) 
            {
                Debug.LogError("Received ShipUpdatePacket with oid=" + packet.shipOid + " of unknown ship.");
                return;
            }

            setBuildingTemplates(ship, packet.lvl, staticDataLoader.DATA.ShipData.ShipList);
            ship.SmallTokens = packet.smallTokens;
            ship.ShieldExpireTimeMs = packet.shieldExpireTimeMs;
            ship.BuildEndTime = packet.buildEndTime;
            ship.CurrentPlanetId = packet.currentPlanetId;
            ship.FocusRegenModifier = packet.focusRegenMod;
            ship.FuelRegenModifier = packet.fuelRegenMod;
            ship.GoldProductionModifier = packet.goldProductionMod;
            ship.BuildTimeModifier = packet.buildTimeMod;
            ship.TechnologyPoints = packet.technologyPoints;
            ship.AdditionalDrones = packet.additionalBuildDrones;
            // Misc buildings are refreshed before ShipChanged is raised, so listeners see their
            // new levels.
            UpdateMiscBuildings(ship, packet);

            Debug.Log("Received ship update info");
            globalEventDispatcher.ShipChanged(ship);
        }

        [PacketListener]
        private void On_SM_GOLD_COLLECTED(SM_GOLD_COLLECTED packet)
        {
            globalEventDispatcher.GoldCollected(packet.goldCollected, packet.goldCollectorOid);
        }

        [PacketListener]
        protected void On_SM_UPGRADE_BUILDING_RESULT(SM_UPGRADE_BUILDING_RESULT packet)
        {
            if (packet.result == BuildResult.SUCCESS)
            {
                // Successful gold collector upgrades are announced by building id, other building
                // types by ship id and type, and gold storages raise no event here.
                switch (packet.type)
                {
                    case BuildingType.GOLD_COLLECTOR:
                        globalEventDispatcher.GoldCollectorUpgradeStarted(packet.buildingOid);
                        break;
                    case BuildingType.GOLD_STORAGE:
                        break;
                    default:
                        globalEventDispatcher.BuildingUpgradeStarted(packet.shipOid, packet.type);
                        break;
                }
            }
            else
            {
                // The popup text is the result enum's member name.
                popupService.DisplayErrorPopupController(packet.result.ToString());
            }
        }

        [PacketListener]
        protected void OnRecievedBuildResult(SM_BUILD_RESULT packet)
        {
            Debug.Log("Build result recieved: " + packet.result);
            if (packet.result == BuildResult.SUCCESS)
            {
                globalEventDispatcher.BuildingStarted(packet.oId, packet.type);
            }
            else
            {
                popupService.DisplayErrorPopupController(packet.result.ToString());
            }
        }

        [PacketListener]
        protected void OnRecievedInstantBuild(SM_INSTANT_BUILD packet)
        {
            Debug.Log("InstantBuild recieved: " + packet.result);
            // Only failures are handled; a successful instant build raises nothing here.
            if (packet.result != BuildResult.SUCCESS)
            {
                popupService.DisplayErrorPopupController(packet.result.ToString());
            }
        }

        [PacketListener]
        protected void OnMechRenameResponse(SM_MECH_CHANGE_NAME packet)
        {
            if (packet.ok)
            {
                // The mech is looked up only when the server accepted the name. A refusal shows a
                // localized error and keeps the old name.
                PlayerMech mech = GameContainer.Player.GetMech(packet.mechOid);
                mech.Name = packet.newName;
                globalEventDispatcher.MechChanged(mech);
            }
            else
            {
                popupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.MSG_MECH_NAME_ERROR));
            }
        }

        [PacketListener]
        protected void OnRefueledShip(SM_REFUEL_RESPONSE packet)
        {
            // A failed refuel shows nothing to the player.
            if (packet.success)
            {
                popupService.DisplayInformationPoup(new LocalizedMessage(LocalizedString.LBL_REFUEL_SUCCESS), true);
            }
        }

        [PacketListener]
        protected void On_SM_SHIP_EXTRA_SKILLS(SM_SHIP_EXTRA_SKILLS packet)
        {
            // Stores the server's two selected item ids, then checks them against the inventory,
            // which may send a corrected selection back.
            GameContainer.Player.GetShip(packet.shipOid).SelectedPowerUps = new int[] { packet.itemId1, packet.itemId2 };
            SetExistingPowerUps(GameContainer.Player.GetShip(packet.shipOid));
        }

        //"If current equiped Power-Up not in the possesion anymore re-select it!"
        public void SetExistingPowerUps(Ship ship)
        {
            // Builds the new selection in passes. Owned selections move to the front in their old
            // order, empty slots are filled with owned items not yet chosen, and the result is
            // compared with the current one. Example: selection {5, 9}, inventory owns 9 and 12
            // but not 5, gives {9, 0} and then {9, 12}, which differs and is stored and sent.
            var selPws = ship.SelectedPowerUps;
            var exPws = new int [selPws.Length];
            
            //take owned ones first
            int newIndx = 0;
            foreach (var spw in selPws)
            {
                var pwCount = GetOwnedPowerUpCount(spw);
                if (pwCount > 0)
                {
                    exPws[newIndx++] = spw;
                }
            }

            //fill up the rest 
            for (; newIndx < exPws.Length; newIndx++)
            {
               // The exclusion array still holds 0 in unfilled slots. When no owned item is left,
               // 0 is written.
               var existedOne = GetLowestIdOfExistingPowerUps(exPws);  
               exPws[newIndx] = existedOne;
            }

            // Set to true as soon as any slot differs from the current selection. While it stays
            // false nothing is stored or sent.
            var equal = false;
            for (int i = 0; i < exPws.Length; i++)
            {
                if (exPws[i] != ship.SelectedPowerUps[i]) { equal = true; break; }  
            }

            //send it to serv
            if (equal)
            {
                ship.SelectedPowerUps = exPws;
                // Only slots 0 and 1 are sent, matching the two ids set by
                // On_SM_SHIP_EXTRA_SKILLS.
                connection.SendPacket
                    (
                        new CM_SET_SHIP_EXTRA_SKILLS
                        {
                            shipOid = ship.ShipUniqueId,
                            itemId1 = exPws[0],
                            itemId2 = exPws[1]
                        }
                    );
            }

        }

        /// <summary>
        /// Returns the first item, in the order the inventory dictionary enumerates its values,
        /// whose count is above zero and whose id is not in exclude, or 0 when there is none.
        /// </summary>
        private int GetLowestIdOfExistingPowerUps(int[] exclude)
        {
            foreach (var itm in GameContainer.Player.PlayerInventory.Items.Values)
            {
                var count = itm.Count;
                //find first owned one which isn't in exclude list
                if (count > 0)
                {
                    var existsIn = false;
                    // Checks the whole exclusion list with no early exit; any match marks the item
                    // as already chosen.
                    foreach (var exlItmId in exclude) { existsIn |= (exlItmId == itm.Template.ItemId); }
                    if (!existsIn) { return itm.Template.ItemId; }
                }
            }
            return 0;
        }


        private int GetOwnedPowerUpCount(int id)
        {
            PlayerInventory inventory = GameContainer.Player.PlayerInventory;
            // Ids missing from the inventory count as not owned, so this returns 0 and the indexer
            // is never reached.
            if (inventory.Items.ContainsKey(id))
            {
                return inventory.Items[id].Count;
            }
            else return 0;
        }

     
        #endregion

        #region Ship Create
        private Dictionary<int, GoldCollector> CreateGoldCollectors(IEnumerable<GoldCollectorInfoPacket> collectorInfoPackets)
        {
            // Keys are 0, 1, 2 in packet order rather than collector ids;
            // OnGoldCollectorInfoPacket continues this numbering using the count.
            Dictionary<int, GoldCollector> collectors = new Dictionary<int, GoldCollector>();
            int i = 0;
            foreach (GoldCollectorInfoPacket collectorInfoPacket in collectorInfoPackets)
            {
                collectors[i++] = CreateGoldCollector(collectorInfoPacket);
            }
            return collectors;
        }

        private GoldCollector CreateGoldCollector(GoldCollectorInfoPacket collectorInfoPacket)
        {
            GoldCollector goldCollector = new GoldCollector(
                    collectorInfoPacket.goldCollectorOid,
                    collectorInfoPacket.shipOid,
                    collectorInfoPacket.buildEndTime
                );

            setBuildingTemplates(goldCollector, collectorInfoPacket.lvl, staticDataLoader.DATA.GoldCollectorsData.GoldCollectorList);
            // Production data is set after the templates.
            goldCollector.goldProducer.data = collectorInfoPacket.goldData;
            return goldCollector;
        }

        private Dictionary<int, GoldStorage> CreateGoldStorages(IEnumerable<GoldStorageInfoPacket> storageInfoPackets)
        {
            Dictionary<int, GoldStorage> goldStorages = new Dictionary<int, GoldStorage>();
            int i = 0;
            foreach (GoldStorageInfoPacket goldStorageInfoPacket in storageInfoPackets)
            {
                // Same 0-based packet-order keys as the collectors, continued by
                // OnGoldStorageInfoPacket.
                goldStorages[i++] = CreateGoldStorage(goldStorageInfoPacket);
            }
            return goldStorages;
        }

        private GoldStorage CreateGoldStorage(GoldStorageInfoPacket storageInfoPacket)
        {
            GoldStorage storage = new GoldStorage(
                    storageInfoPacket.goldStorageOid,
                    storageInfoPacket.shipOid,
                    storageInfoPacket.gold,
                    storageInfoPacket.buildEndTime
                );

            setBuildingTemplates(storage, storageInfoPacket.lvl, staticDataLoader.DATA.GoldStorageData.GoldStorageList);
            return storage;
        }

        private ResearchCenter CreateResearchCenter(Ship ship, ShipInfoPacket shipInfo)
        {
            var researchCenter = new ResearchCenter(ship, shipInfo.researchCenterBuildEnd);
            setBuildingTemplates(researchCenter, shipInfo.researchCenterLvl, staticDataLoader.DATA.ResearchCentersData.ResearchCenterList);
            return researchCenter;
        }

        private FuelGenerator CreateFuelGenerator(Ship ship, ShipInfoPacket shipInfo)
        {
            // Only the fuel generator receives production data when it is created.
            var fuelGenerator = new FuelGenerator(ship, shipInfo.fuelGeneratorBuildEnd, shipInfo.fuelData);
            setBuildingTemplates(fuelGenerator, shipInfo.fuelGeneratorLvl, staticDataLoader.DATA.FuelGeneratorData.FuelGeneratorList);
            return fuelGenerator;
        }

        private Warehouse CreateWarehouse(Ship ship, ShipInfoPacket shipInfo)
        {
            var warehouse = new Warehouse(ship, shipInfo.warehouseBuildEnd);
            setBuildingTemplates(warehouse, shipInfo.warehouseLvl, staticDataLoader.DATA.WarehouseData.WarehouseList);
            return warehouse;
        }

        private CrewQuarter CreateCrewQuarter(Ship ship, ShipInfoPacket shipInfo)
        {
            var crewQuarter = new CrewQuarter(ship, shipInfo.crewQuarterBuildEnd);
            setBuildingTemplates(crewQuarter, shipInfo.crewQuarterLvl, staticDataLoader.DATA.CrewQuarterData.CrewQuarterList);
            return crewQuarter;
        }
        private Hangar CreateHangar(Ship ship, ShipInfoPacket shipInfo)
        {
            var hangar = new Hangar(ship, shipInfo.hangarBuildEnd);
            setBuildingTemplates(hangar, shipInfo.hangarLvl, staticDataLoader.DATA.HangarData.HangarList);
            return hangar;
        }

        /// <summary>
        /// Each entry looks up the template for its id and level. If the packet repeats an id, the
        /// later entry wins and is reported with the earlier template as previous. Otherwise
        /// previous is TechnologyTemplate's default value.
        /// </summary>
        private ShipTechnologies CreateShipTechnologies(Ship ship, ShipInfoPacket shipInfoPacket)
        {
            var shipTechnologies = new ShipTechnologies();
            foreach (var tech in shipInfoPacket.technologies)
            {
                int techId = tech.technologyId;
                var currentLvl = tech.lvl;
                var currentTemplate = staticDataLoader.DATA.TechnologyData.GetTechnologyTemplate(techId, currentLvl);
                TechnologyTemplate prevTemplate;
                shipTechnologies.Technologies.TryGetValue(techId, out prevTemplate);
                shipTechnologies.Technologies[techId] = currentTemplate;
                globalEventDispatcher.UpdatedTechnology(ship, prevTemplate, currentTemplate);
            }

            return shipTechnologies;
        }

        private Dictionary<int, PlayerMech> CreateMechs(IEnumerable<FullMechInfoPacket> mechInfoPackets)
        {
            Dictionary<int, PlayerMech> mechs = new Dictionary<int, PlayerMech>();
            foreach (FullMechInfoPacket mechInfoPacket in mechInfoPackets)
            {
                // Keyed by the packet's slot number, so a repeated slot keeps the last mech.
                mechs[mechInfoPacket.slot] = mechFactory.CreateMech(mechInfoPacket);
            }
            return mechs;
        }

        /// <summary>
        /// Expects each misc building to exist, as OnReceivedShipInfo creates them; the fuel
        /// generator also takes fresh production data here.
        /// </summary>
        private void UpdateMiscBuildings(Ship ship, ShipUpdatePacket updatePacket)
        {
            setBuildingTemplates(ship.ResearchCenter, updatePacket.researchCenterLvl, staticDataLoader.DATA.ResearchCentersData.ResearchCenterList);
            ship.ResearchCenter.BuildEndTime = updatePacket.researchCenterBuildEnd;

            setBuildingTemplates(ship.FuelGenerator, updatePacket.fuelGeneratorLvl, staticDataLoader.DATA.FuelGeneratorData.FuelGeneratorList);
            ship.FuelGenerator.BuildEndTime = updatePacket.fuelGeneratorBuildEnd;
            ship.FuelGenerator.FuelProducer.data = updatePacket.fuelData;

            setBuildingTemplates(ship.Warehouse, updatePacket.warehouseLvl, staticDataLoader.DATA.WarehouseData.WarehouseList);
            ship.Warehouse.BuildEndTime = updatePacket.warehouseBuildEnd;

            setBuildingTemplates(ship.CrewQuarter, updatePacket.crewQuarterLvl, staticDataLoader.DATA.CrewQuarterData.CrewQuarterList);
            ship.CrewQuarter.BuildEndTime = updatePacket.crewQuarterBuildEnd;

            setBuildingTemplates(ship.Hangar, updatePacket.hangarLvl, staticDataLoader.DATA.HangarData.HangarList);
            ship.Hangar.BuildEndTime = updatePacket.hangarBuildEnd;
        }
        #endregion



        /// <summary>
        /// Sets the template for lvl and for the level below it; level 0 uses templates[0] for
        /// both. Example: lvl 3 uses templates[3] and templates[2]. A level missing from the table
        /// makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private void setBuildingTemplates<T>(BuildingImpl<T> buiding, int lvl, Dictionary<int, T> templates) where T : BuildingTemplate
        {
            int prevLvl = lvl > 0 ? lvl - 1 : 0;
            buiding.SetTemplates(templates[lvl], templates[prevLvl]);
        }
    }
}
