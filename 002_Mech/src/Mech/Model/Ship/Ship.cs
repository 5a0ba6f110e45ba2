/*
 * Player ship model that is itself an upgradable building and aggregates the rest: gold
 * collectors, gold storages and mechs live in slot-keyed dictionaries, while the research center,
 * fuel generator, warehouse, crew quarter and hangar are single public fields. Aggregate
 * properties walk these collections on every read, summing stored gold, capacity, mech performance
 * and construction counts from each building's current template and BuildEndTime. The single
 * facilities are not set by the constructor, so they must be assigned before MaxFocus, Fuel,
 * TechnologyPoints, BuildingsInProgress and similar members are read, since those use them without
 * null checks.
 */
using System;
using System.Collections.Generic;
using MilaDex.Toolbox.Util;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.Util;
using Mech.Model.Galaxy;
using Assets.Scripts.Mech.Model.Galaxy;
using Mech.Model.Ship.Technology;

namespace Mech.Model.Ship
{
    public class Ship : BuildingImpl<ShipTemplate>
    {
        /**
         * Model Class for Player's ship.
         **/
        //constant variable for minimum vrones.
        public const Int32 BUILD_DRONESE = 2;

        /// <summary>
        /// Keyed by slot, not by building id; lookups by id scan the values linearly.
        /// </summary>
        public readonly Dictionary<int, GoldCollector> GoldCollectors;
        public readonly Dictionary<int, GoldStorage> GoldStorages;
        public int[] SelectedPowerUps = new int[2];
        /// <summary>
        /// These facility fields are assigned after construction, not through the constructor.
        /// </summary>
        public ResearchCenter ResearchCenter;
        public FuelGenerator FuelGenerator;
        public Warehouse Warehouse;
        public CrewQuarter CrewQuarter;
        public Hangar Hangar;
        /// <summary>
        /// Keyed by slot; RemoveMech finds mechs by MechUniqueId, not by key.
        /// </summary>
        public readonly Dictionary<int, PlayerMech> Mechs;

        public int SmallTokens;

        public bool PendingPvp;
        public long ShieldExpireTimeMs;

        /// <summary>
        /// Kept in step by the CurrentPlanetId setter: either a known id with its planet, or 0 with
        /// null.
        /// </summary>
        private int currentPlanetId;
        private Planet currentPlanet;

        public double FocusRegenModifier;
        public double FuelRegenModifier;
        public double GoldProductionModifier;
        public double BuildTimeModifier;

        public int AdditionalDrones;

        public int technologyPoints; //field that stores technology points. the actual corresponding fields are in technologies


        /**
         * Contains technologies that were researched. If technologies are being researched, they are under the template of ResearchCenter
         * */
        public ShipTechnologies ShipTechnologies; 

        /// <summary>
        /// shipOid is passed as both unique id and ship id, so a ship's ShipUniqueId equals its own
        /// UniqueId.
        /// </summary>
        public Ship(long shipOid, Dictionary<Int32, GoldCollector> goldCollectors,
            Dictionary<Int32, GoldStorage> goldStorages, Dictionary<Int32, PlayerMech> mechs, long shieldExpireTimeMs, int smallTokens,
            long buildEndTime, int currentPlanetId,
            double focusRegenModifier, double fuelRegenModifier, double goldProductionModifier, double buildTimeModifier)
            : base(shipOid, shipOid, buildEndTime, BuildingType.SHIP)
        {

            GoldCollectors = goldCollectors;
            GoldStorages = goldStorages;
            Mechs = mechs;
            ShieldExpireTimeMs = shieldExpireTimeMs;
            SmallTokens = smallTokens;

            this.FocusRegenModifier = focusRegenModifier;
            this.FuelRegenModifier = fuelRegenModifier;
            this.GoldProductionModifier = goldProductionModifier;
            this.BuildTimeModifier = buildTimeModifier;
            // Assigned through the property so the planet is resolved now; if GalacticWar is not
            // loaded yet or lacks this id, the id is stored as 0.
            this.CurrentPlanetId = currentPlanetId; 
        }
     
        public int MaxFocus
        {
            get
            {
                // Reads the crew quarter's Template, which during its upgrade may still be the
                // pre-upgrade level.
                return CrewQuarter.GetMaxFocus();
            }
        }

        public int Fuel
        {
            get
            {
                return FuelGenerator.Fuel;
            }
        }

        public int MaxFuel
        {
            get
            {
                return FuelGenerator.GetMaxFuel();
            }
        }

        public int CurrentPlanetId
        {
            get { return currentPlanetId; }
            set
            {
                // valueSet records whether the lookup succeeded; setting 7 when Planets has no key
                // 7 leaves CurrentPlanetId at 0 and CurrentPlanet null.
                bool valueSet = false;
                if(GameContainer.Player.GalacticWar != null)
                {
                    if (GameContainer.Player.GalacticWar.Planets.ContainsKey(value))
                    {
                        valueSet = true;
                        currentPlanetId = value;
                        currentPlanet = GameContainer.Player.GalacticWar.Planets[value];
                    }
                }

                if (!valueSet)
                {
                    currentPlanetId = 0;
                    currentPlanet = null;
                }
                
            }
    }

    public Planet CurrentPlanet
    {
        get { return currentPlanet; }
    }

    public int TotalDrones
        {
            get { return BUILD_DRONESE+AdditionalDrones;}
        }

    public int TechnologyPoints
        {
            get
            {
                // While the research center is building or upgrading, one point is held back: a
                // stored 5 reads as 4. The setter writes the raw value, so a value set during
                // research reads one lower.
                return (ResearchCenter.BuildingStatus == BuildingStatus.Idle) ? technologyPoints : technologyPoints - 1;
            }
            set
            {
                technologyPoints = value;
            }
        }

        /*
         * Gold stored in Gold Storages
         * */
        public int GoldInStorages
        {
            get
            {
                int goldInStorages = 0;

                foreach (GoldStorage goldStorage in GoldStorages.Values)
                {
                    // An empty dictionary yields 0.
                    goldInStorages += goldStorage.GoldStored;
                }

                return goldInStorages;
            }
        }

        /*
         * Storage capacity in Gold Storages
         * */
        public int GoldStoragesCapacity
        {
            get
            {
                int capacity = 0;

                foreach (GoldStorage goldStorage in GoldStorages.Values)
                {
                    // Uses Template, so a storage being upgraded contributes its pre-upgrade
                    // capacity when that template is set.
                    capacity += goldStorage.Template.Capacity;
                }

                return capacity;
            }
        }

        /*
         * Number of gold that can fit in Gold Storages
         * */
        public int SpaceInGoldStorages
        {
            // Not clamped: a capacity of 1000 with 1200 stored gives -200.
            get { return GoldStoragesCapacity - GoldInStorages; }
        }

        public int MechsPerformance
        {
            get
            {
                // Summed as float and truncated once at the end, so fractions across mechs add up
                // before truncation; null slots are skipped.
                float mechPerformance = 0;
                foreach (PlayerMech playerMech in Mechs.Values)
                {
                    if (playerMech != null)
                    {
                        mechPerformance += playerMech.MechPerformance;
                    }
                    
                }

                return (int)mechPerformance;
            }
        }

        /*
         * How many buildings are currently being built including upgrading.
         * */
        public int BuildingsInProgress
        {
            get
            {

                int buildingsInProgress = 0;

                // Any status other than Idle means BuildEndTime is still ahead of server time; the
                // ship itself counts as one building.
                if (BuildingStatus != BuildingStatus.Idle) { buildingsInProgress++; }
                foreach (GoldCollector collector in GoldCollectors.Values)
                { if (collector.BuildingStatus != BuildingStatus.Idle) { buildingsInProgress++; } }
                foreach (GoldStorage storage in GoldStorages.Values)
                { if (storage.BuildingStatus != BuildingStatus.Idle) { buildingsInProgress++; } }
                if (this.ResearchCenter.BuildingStatus != BuildingStatus.Idle) { buildingsInProgress++; }
                if (this.CrewQuarter.BuildingStatus != BuildingStatus.Idle) { buildingsInProgress++; }
                if (this.FuelGenerator.BuildingStatus != BuildingStatus.Idle) { buildingsInProgress++; }
                if (this.Hangar.BuildingStatus != BuildingStatus.Idle) { buildingsInProgress++; }
                if (this.Warehouse.BuildingStatus != BuildingStatus.Idle) { buildingsInProgress++; }

                return buildingsInProgress;
            }
        }

        /*
         * How many tiles built after given time.
         * Return the total number of buildings built.
         * */
        public int BuiltAfterTime(long time)
        {
            int buildingCount = 0;

            // Counts buildings already finished whose BuildEndTime is after time: with time 1000,
            // a storage finished at 1500 counts, while one still under construction does not, even
            // with a later end time.
            if (BuildingStatus == BuildingStatus.Idle && BuildEndTime > time) { buildingCount++; }
            foreach (GoldCollector collector in GoldCollectors.Values)
            { if (collector.BuildingStatus == BuildingStatus.Idle && collector.BuildEndTime > time) { buildingCount++; } }
            foreach (GoldStorage storage in GoldStorages.Values)
            { if (storage.BuildingStatus == BuildingStatus.Idle && storage.BuildEndTime > time) { buildingCount++; } }
            if (this.ResearchCenter.BuildingStatus == BuildingStatus.Idle && this.ResearchCenter.BuildEndTime > time) { buildingCount++; }
            if (this.CrewQuarter.BuildingStatus == BuildingStatus.Idle && this.CrewQuarter.BuildEndTime > time) { buildingCount++; }
            if (this.FuelGenerator.BuildingStatus == BuildingStatus.Idle && this.FuelGenerator.BuildEndTime > time) { buildingCount++; }
            if (this.Hangar.BuildingStatus == BuildingStatus.Idle && this.Hangar.BuildEndTime > time) { buildingCount++; }
            if (this.Warehouse.BuildingStatus == BuildingStatus.Idle && this.Warehouse.BuildEndTime > time) { buildingCount++; }

            return buildingCount;
        }

        public void RemoveMech(long mechOid)
        {
            // The break is required, since removing from Mechs while enumerating its Keys would
            // make the next iteration throw. Only the first mech with the id is removed, and no
            // match leaves Mechs unchanged.
            foreach (int slot in Mechs.Keys)
            {
                PlayerMech playerMech = Mechs[slot];
                if (playerMech.MechUniqueId == mechOid)
                {
                    Mechs.Remove(slot);
                    break;
                }
            }
        }

        /*
         * Returns the Finished Building that is closest to being finished , that is building with the highest BuildProgress.
         * */
        public Building GetClosestFinishedBuilding()
        {
            Building closestToFinishing = null;

            // List order decides ties: the strict comparison below keeps the earlier entry, so the
            // ship wins, then the facilities, storages and collectors.
            List<Building> buildings = new List<Building> { this, ResearchCenter, CrewQuarter, FuelGenerator, Hangar, Warehouse };
            foreach (GoldStorage storage in GoldStorages.Values) { buildings.Add(storage); }
            foreach (GoldCollector collector in GoldCollectors.Values) { buildings.Add(collector); }

            foreach (Building building in buildings)
            {
                if (building.BuildingStatus != BuildingStatus.Idle)
                {
                    // Picks the smallest BuildEndTime among non-idle buildings; null is returned
                    // when none is under construction.
                    if (closestToFinishing == null || closestToFinishing.BuildEndTime > building.BuildEndTime)
                    {
                        closestToFinishing = building;
                    }
                }
            }

            return closestToFinishing;
        }

        /*
         * Power Left for construction after deducting the total power build meter for the player's Mech.
         * */
        public int PowerLeftForMechConstruction()
        {
            // Not clamped: a max power of 100 with mechs of 60 and 50 total power gives -10.
            int powerLeft = Hangar.GetMaxPower();

            foreach (PlayerMech mech in Mechs.Values)
            {
                powerLeft -= mech.MechStats.TotalPower;
            }

            return powerLeft;

        }

        /*
         * Return the slot for a GoldCollector by its oid, -1 if not found.
         * */
        public int GetCollectorSlot(long collectorOid)
        {
            // The first matching slot wins; -1 means no collector has that id.
            foreach (KeyValuePair<int, GoldCollector> pair in GoldCollectors)
            {
                if (pair.Value.UniqueId == collectorOid)
                {
                    return pair.Key;
                }
            }

            return -1;
        }

        /*
         * same as collectors
         * */
        public int GetStorageSlot(long storageOid)
        {
            foreach(KeyValuePair<int,GoldStorage> pair in GoldStorages)
            {
                if(pair.Value.UniqueId == storageOid)
                {
                    return pair.Key;
                }
            }

            return -1;
        }

        /**
         * Given the collector id (uniqueId), return the collector within this ship. null if not found
         * */
        public GoldCollector GetGoldCollector(long collectorOid)
        {
            foreach (GoldCollector collector in GoldCollectors.Values)
            {
                if (collector.UniqueId == collectorOid)
                {
                    return collector;
                }
            }

            return null;
        }

        public override ShipTemplate NextLevelTemplate
        {
            get
            {
                // Same level-plus-one index as the facilities: a level 2 ship needs a
                // ShipList.Count of at least 4 to have a next template, with no ship level
                // requirement applied.
                int currentLvl = this.CurrentTemplate.Lvl;
                int nextLvl = currentLvl + 1;
                if (GameData.GameContainer.StaticData.ShipData.ShipList.Count > nextLvl)
                {
                    return GameData.GameContainer.StaticData.ShipData.ShipList[nextLvl];
                }

                return null;
            }
        }
    }
}
