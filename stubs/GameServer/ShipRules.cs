// Stand-in for the game server: the rules of a ship's buildings and gold, from the static data and
// as the client reckons them: the level in force (the one before while a construction runs), the
// build drones, the gold a collector produces, the storages' capacity, storing and spending gold,
// the fuel in the tank.
using System;
using System.Linq;
using Mech.StaticData;
using Ship = Mech.Model.Ship.Ship;

namespace GameServer
{
  internal class ShipRules
  {
    private readonly StaticData staticData;

    internal ShipRules (StaticData staticData)
    {
      this.staticData = staticData;
    }

    /// <summary>
    /// While its construction runs a building works at the level before (level 0 for a first
    /// build).
    /// </summary>
    internal static int LevelInForce (int lvl, long buildEndTime, long now)
    {
      return buildEndTime > now && lvl > 0 ? lvl - 1 : lvl;
    }

    /// <summary>
    /// The static data's template of the building type at the level, null past the last level.
    /// </summary>
    internal BuildingTemplate Template (BuildingType type, int lvl)
    {
      switch (type)
      {
        case BuildingType.SHIP: return Find(staticData.ShipData.ShipList, lvl);
        case BuildingType.GOLD_COLLECTOR: return Find(staticData.GoldCollectorsData.GoldCollectorList, lvl);
        case BuildingType.GOLD_STORAGE: return Find(staticData.GoldStorageData.GoldStorageList, lvl);
        case BuildingType.RESEARCH_CENTER: return Find(staticData.ResearchCentersData.ResearchCenterList, lvl);
        case BuildingType.FUEL_GENERATOR: return Find(staticData.FuelGeneratorData.FuelGeneratorList, lvl);
        case BuildingType.CREW_QUATER: return Find(staticData.CrewQuarterData.CrewQuarterList, lvl);
        case BuildingType.WAREHOUSE: return Find(staticData.WarehouseData.WarehouseList, lvl);
        case BuildingType.HANGAR: return Find(staticData.HangarData.HangarList, lvl);
        default: return null;
      }
    }

    internal ShipTemplate ShipInForce (ShipState ship, long now)
    {
      return (ShipTemplate)Template(BuildingType.SHIP, LevelInForce(ship.Lvl, ship.BuildEndTime, now));
    }

    internal CrewQuarterTemplate CrewQuarterInForce (ShipState ship, long now)
    {
      return (CrewQuarterTemplate)Template(BuildingType.CREW_QUATER, LevelInForce(ship.CrewQuarterLvl, ship.CrewQuarterBuildEnd, now));
    }

    /// <summary>
    /// The level and construction end of one of the ship's single facilities (research centre,
    /// fuel generator, crew quarters, warehouse, hangar).
    /// </summary>
    internal static ref int FacilityLvl (ShipState ship, BuildingType type)
    {
      switch (type)
      {
        case BuildingType.RESEARCH_CENTER: return ref ship.ResearchCenterLvl;
        case BuildingType.FUEL_GENERATOR: return ref ship.FuelGeneratorLvl;
        case BuildingType.CREW_QUATER: return ref ship.CrewQuarterLvl;
        case BuildingType.WAREHOUSE: return ref ship.WarehouseLvl;
        case BuildingType.HANGAR: return ref ship.HangarLvl;
        default: throw new ArgumentOutOfRangeException("type", type, "not a single ship facility");
      }
    }

    internal static ref long FacilityBuildEnd (ShipState ship, BuildingType type)
    {
      switch (type)
      {
        case BuildingType.RESEARCH_CENTER: return ref ship.ResearchCenterBuildEnd;
        case BuildingType.FUEL_GENERATOR: return ref ship.FuelGeneratorBuildEnd;
        case BuildingType.CREW_QUATER: return ref ship.CrewQuarterBuildEnd;
        case BuildingType.WAREHOUSE: return ref ship.WarehouseBuildEnd;
        case BuildingType.HANGAR: return ref ship.HangarBuildEnd;
        default: throw new ArgumentOutOfRangeException("type", type, "not a single ship facility");
      }
    }

    internal static bool IsFacility (BuildingType type)
    {
      return type != BuildingType.SHIP && type != BuildingType.GOLD_COLLECTOR && type != BuildingType.GOLD_STORAGE;
    }

    /// <summary>
    /// Each construction running on the ship (the ship's own included) keeps one of its drones
    /// busy; the ship has the client's base number of drones plus the ones bought.
    /// </summary>
    internal static bool HasFreeDrone (ShipState ship, long now)
    {
      long[] buildEnds =
      {
        ship.BuildEndTime, ship.ResearchCenterBuildEnd, ship.FuelGeneratorBuildEnd, ship.CrewQuarterBuildEnd,
        ship.WarehouseBuildEnd, ship.HangarBuildEnd
      };
      int inProgress = buildEnds.Count(end => end > now) + ship.Collectors.Count(collector => collector.BuildEndTime > now)
        + ship.Storages.Count(storage => storage.BuildEndTime > now);
      return inProgress < Ship.BUILD_DRONESE + ship.AdditionalBuildDrones;
    }

    /// <summary>
    /// The template's build time, scaled by the ship's build time modifier; a build of no time has
    /// no end time (0), so no client clock behind the server's sees it running.
    /// </summary>
    internal static long BuildEnd (ShipState ship, BuildingTemplate template, long now)
    {
      return template.BuildTimeMins > 0 ? now + (long)(template.BuildTimeMins * 60000d * ship.BuildTimeMod) : 0;
    }

    internal static int Gold (ShipState ship)
    {
      return ship.Storages.Sum(storage => storage.Gold);
    }

    internal int Capacity (GoldStorageState storage, long now)
    {
      return ((GoldStorageTemplate)Template(BuildingType.GOLD_STORAGE, LevelInForce(storage.Lvl, storage.BuildEndTime, now))).Capacity;
    }

    /// <summary>
    /// Fills the storages in turn up to their capacity; the gold that does not fit is not stored.
    /// Returns the gold stored.
    /// </summary>
    internal int StoreGold (ShipState ship, int amount, long now)
    {
      int stored = 0;
      foreach (GoldStorageState storage in ship.Storages)
      {
        int put = Math.Min(amount - stored, Capacity(storage, now) - storage.Gold);
        if (put > 0)
        {
          storage.Gold += put;
          stored += put;
        }
      }
      return stored;
    }

    /// <summary>
    /// Takes the gold from the storages in turn; the caller has checked that they hold enough.
    /// </summary>
    internal static void SpendGold (ShipState ship, int amount)
    {
      foreach (GoldStorageState storage in ship.Storages)
      {
        int take = Math.Min(amount, storage.Gold);
        storage.Gold -= take;
        amount -= take;
      }
    }

    /// <summary>
    /// Brings the collector's gold up to now: its level's hourly rate times the ship's production
    /// modifier, up to its capacity, at the level in force (so the rate changes when a
    /// construction ends).
    /// </summary>
    internal void ProduceGold (ShipState ship, GoldCollectorState collector, long now)
    {
      if (collector.GoldTime < collector.BuildEndTime && collector.BuildEndTime < now)
      {
        ProduceGoldUntil(ship, collector, collector.BuildEndTime);
      }
      ProduceGoldUntil(ship, collector, now);
    }

    private void ProduceGoldUntil (ShipState ship, GoldCollectorState collector, long time)
    {
      if (time <= collector.GoldTime)
      {
        return;
      }
      GoldCollectorTemplate template = (GoldCollectorTemplate)Template(BuildingType.GOLD_COLLECTOR,
        LevelInForce(collector.Lvl, collector.BuildEndTime, collector.GoldTime));
      double produced = (time - collector.GoldTime) * template.ProductionRatePerHr / 3600000d * ship.GoldProductionMod;
      collector.Gold = Math.Min(collector.Gold + produced, template.Capacity);
      collector.GoldTime = time;
    }

    internal int MaxFuel (ShipState ship, long now)
    {
      return FuelGeneratorInForce(ship, now).MaxFuel;
    }

    /// <summary>
    /// The fuel in the tank now: the fuel counted at FuelTime plus what the generator has made
    /// since, at its rate times the ship's fuel modifier, up to the tank's size (fuel above it, from
    /// a gift, is kept but does not grow).
    /// </summary>
    internal double Fuel (ShipState ship, long now)
    {
      FuelGeneratorTemplate generator = FuelGeneratorInForce(ship, now);
      double produced = Math.Max(0, now - ship.FuelTime) * generator.FuelRegenPerMin / 60000d * ship.FuelRegenMod;
      return Math.Max(ship.Fuel, Math.Min(generator.MaxFuel, ship.Fuel + produced));
    }

    private FuelGeneratorTemplate FuelGeneratorInForce (ShipState ship, long now)
    {
      return (FuelGeneratorTemplate)Template(BuildingType.FUEL_GENERATOR, LevelInForce(ship.FuelGeneratorLvl, ship.FuelGeneratorBuildEnd, now));
    }

    private static BuildingTemplate Find<T> (System.Collections.Generic.Dictionary<int, T> templates, int lvl) where T : BuildingTemplate
    {
      T template;
      return templates.TryGetValue(lvl, out template) ? template : null;
    }
  }
}
