// Stand-in for the game server: the requests of the ship economy (collecting gold, building and
// upgrading collectors, storages, the ship's facilities and the ship, buying another ship, instant
// builds, collecting small tokens and friend points), each answered with the packets that change
// the client's state and then the reply its blocker waits for; the diamond reward of a finished
// ship upgrade.
using System;
using System.Collections.Generic;
using Mech.Config;
using Mech.Model.Player.Settings;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.Tutorial.Template;

namespace GameServer
{
  internal class ShipEconomyHandler
  {
    // The client shows one token to collect per this many friend points.
    private const int FRIEND_POINTS_PER_TOKEN = 300;
    private const int MAX_SHIPS = 3;

    private readonly StaticData staticData;
    private readonly ShipRules rules;
    private readonly AccountStore accounts;
    private readonly StatePackets statePackets;
    private readonly ClientConfigValues config;

    // Completes the building and ship achievements (set by the server).
    internal AchievementsHandler Achievements;

    internal ShipEconomyHandler (StaticData staticData, AccountStore accounts, StatePackets statePackets, ClientConfigValues config)
    {
      this.staticData = staticData;
      rules = new ShipRules(staticData);
      this.accounts = accounts;
      this.statePackets = statePackets;
      this.config = config;
    }

    /// <summary>
    /// The collector's gold goes into the ship's storages as far as they have room; the rest stays
    /// in the collector.
    /// </summary>
    internal void CollectGold (ClientSession session, CM_COLLECT_GOLD request, long now)
    {
      GoldCollectorState collector;
      ShipState ship = ShipOfCollector(session.Account, request.goldCollectorOid, out collector);
      if (ship == null)
      {
        return;
      }
      rules.ProduceGold(ship, collector, now);
      int collected = rules.StoreGold(ship, (int)collector.Gold, now);
      collector.Gold -= collected;
      session.Send(CollectorUpdate(collector));
      SendStorages(session, ship);
      session.Send(new SM_GOLD_COLLECTED { goldCollected = collected, goldCollectorOid = collector.Oid });
    }

    /// <summary>
    /// A new collector needs a free slot at the ship's level (maxCollectors), and like every build
    /// the gold for its first level and a free drone.
    /// </summary>
    internal void BuildGoldCollector (ClientSession session, CM_BUILD_GOLD_COLLECTOR request, long now)
    {
      ShipState ship = session.Account.FindShip(request.shipOid);
      BuildingTemplate template = rules.Template(BuildingType.GOLD_COLLECTOR, 1);
      if (ship == null || ship.Collectors.Count >= rules.ShipInForce(ship, now).MaxCollectors || !Pay(ship, template, now))
      {
        session.Send(new SM_BUILD_RESULT { oId = request.shipOid, type = BuildingType.GOLD_COLLECTOR, result = BuildResult.ERROR });
        return;
      }
      GoldCollectorState collector = new GoldCollectorState { Oid = accounts.NextOid(), Lvl = 1, GoldTime = now, BuildEndTime = ShipRules.BuildEnd(ship, template, now) };
      ship.Collectors.Add(collector);
      session.Send(new GoldCollectorInfoPacket
      {
        goldCollectorOid = collector.Oid,
        shipOid = ship.Oid,
        lvl = collector.Lvl,
        goldData = new ProducedResourceData { currentValue = collector.Gold, lastCalculationTime = collector.GoldTime },
        buildEndTime = collector.BuildEndTime
      });
      SendStorages(session, ship);
      session.Send(new SM_BUILD_RESULT { oId = collector.Oid, type = BuildingType.GOLD_COLLECTOR, result = BuildResult.SUCCESS });
      Achievements.Met<BuildAchievement>(session.Account, now, ship);
    }

    internal void BuildGoldStorage (ClientSession session, CM_BUILD_GOLD_STORAGE request, long now)
    {
      ShipState ship = session.Account.FindShip(request.shipOid);
      BuildingTemplate template = rules.Template(BuildingType.GOLD_STORAGE, 1);
      if (ship == null || ship.Storages.Count >= rules.ShipInForce(ship, now).MaxStorages || !Pay(ship, template, now))
      {
        session.Send(new SM_BUILD_RESULT { oId = request.shipOid, type = BuildingType.GOLD_STORAGE, result = BuildResult.ERROR });
        return;
      }
      GoldStorageState storage = new GoldStorageState { Oid = accounts.NextOid(), Lvl = 1, BuildEndTime = ShipRules.BuildEnd(ship, template, now) };
      ship.Storages.Add(storage);
      session.Send(new GoldStorageInfoPacket
      {
        goldStorageOid = storage.Oid,
        shipOid = ship.Oid,
        lvl = storage.Lvl,
        gold = storage.Gold,
        buildEndTime = storage.BuildEndTime
      });
      SendStorages(session, ship);
      session.Send(new SM_BUILD_RESULT { oId = storage.Oid, type = BuildingType.GOLD_STORAGE, result = BuildResult.SUCCESS });
      Achievements.Met<BuildAchievement>(session.Account, now, ship);
    }

    /// <summary>
    /// The gold produced so far counts at the old level; the new level works once its
    /// construction ends.
    /// </summary>
    internal void UpgradeGoldCollector (ClientSession session, CM_UPGRADE_GOLD_COLLECTOR request, long now)
    {
      GoldCollectorState collector;
      ShipState ship = ShipOfCollector(session.Account, request.goldCollectorOid, out collector);
      BuildResult result = BuildResult.ERROR;
      if (ship != null && collector.BuildEndTime <= now)
      {
        rules.ProduceGold(ship, collector, now);
        BuildingTemplate next = rules.Template(BuildingType.GOLD_COLLECTOR, collector.Lvl + 1);
        if (Pay(ship, next, now))
        {
          collector.Lvl++;
          collector.BuildEndTime = ShipRules.BuildEnd(ship, next, now);
          session.Send(CollectorUpdate(collector));
          SendStorages(session, ship);
          result = BuildResult.SUCCESS;
        }
      }
      session.Send(UpgradeResult(ship, request.goldCollectorOid, BuildingType.GOLD_COLLECTOR, result));
    }

    internal void UpgradeGoldStorage (ClientSession session, CM_UPGRADE_GOLD_STORAGE request, long now)
    {
      GoldStorageState storage = null;
      ShipState ship = session.Account.Ships.Find(s => (storage = s.Storages.Find(candidate => candidate.Oid == request.goldStorageOid)) != null);
      BuildResult result = BuildResult.ERROR;
      if (ship != null && storage.BuildEndTime <= now)
      {
        BuildingTemplate next = rules.Template(BuildingType.GOLD_STORAGE, storage.Lvl + 1);
        if (Pay(ship, next, now))
        {
          storage.Lvl++;
          storage.BuildEndTime = ShipRules.BuildEnd(ship, next, now);
          SendStorages(session, ship);
          result = BuildResult.SUCCESS;
        }
      }
      session.Send(UpgradeResult(ship, request.goldStorageOid, BuildingType.GOLD_STORAGE, result));
    }

    /// <summary>
    /// One of the ship's single facilities (research centre, fuel generator, crew quarters,
    /// warehouse, hangar) goes up a level.
    /// </summary>
    internal void UpgradeBuilding (ClientSession session, CM_UPGRADE_BUILDING request, long now)
    {
      ShipState ship = session.Account.FindShip(request.shipOid);
      BuildResult result = BuildResult.ERROR;
      if (ship != null && ShipRules.IsFacility(request.type) && ShipRules.FacilityBuildEnd(ship, request.type) <= now)
      {
        BuildingTemplate next = rules.Template(request.type, ShipRules.FacilityLvl(ship, request.type) + 1);
        if (Pay(ship, next, now))
        {
          ShipRules.FacilityLvl(ship, request.type)++;
          ShipRules.FacilityBuildEnd(ship, request.type) = ShipRules.BuildEnd(ship, next, now);
          if (request.type == BuildingType.RESEARCH_CENTER)
          {
            // Each research centre level gives a technology point, which the client counts as
            // spent until the construction ends.
            ship.TechnologyPoints++;
          }
          session.Send(statePackets.ShipUpdate(ship));
          SendStorages(session, ship);
          result = BuildResult.SUCCESS;
        }
      }
      session.Send(UpgradeResult(ship, -1, request.type, result));
    }

    /// <summary>
    /// The ship goes up a level; when its construction ends the player earns the diamond reward
    /// per ship level.
    /// </summary>
    internal void UpgradeShip (ClientSession session, CM_SHIP_UPGRADE request, long now)
    {
      ShipState ship = session.Account.FindShip(request.shipOid);
      BuildResult result = BuildResult.ERROR;
      if (ship != null && ship.BuildEndTime <= now)
      {
        BuildingTemplate next = rules.Template(BuildingType.SHIP, ship.Lvl + 1);
        if (Pay(ship, next, now))
        {
          ship.Lvl++;
          ship.BuildEndTime = ShipRules.BuildEnd(ship, next, now);
          ship.UpgradeRewardDue = true;
          session.Send(statePackets.ShipUpdate(ship));
          SendStorages(session, ship);
          result = BuildResult.SUCCESS;
        }
      }
      session.Send(new SM_BUILD_RESULT { oId = request.shipOid, type = BuildingType.SHIP, result = result });
      PayShipUpgradeRewards(session, now);
    }

    /// <summary>
    /// The second and third ship cost the config's gold (from the storages of the ship the
    /// request names) or diamonds, and a free drone of that ship. A new ship comes at level 1 with
    /// a gold collector and a gold storage, no gold and no mech.
    /// </summary>
    internal void BuildShip (ClientSession session, CM_BUILD_SHIP request, long now)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      bool second = account.Ships.Count == 1;
      int cost = request.payDiamonds
        ? config.GetInt(second ? ClientConfigKey.SECOND_SHIP_COST_DIAMONDS : ClientConfigKey.THIRD_SHIP_COST_DIAMONDS)
        : config.GetInt(second ? ClientConfigKey.SECOND_SHIP_COST_GOLD : ClientConfigKey.THIRD_SHIP_COST_GOLD);
      if (ship == null || account.Ships.Count >= MAX_SHIPS || string.IsNullOrWhiteSpace(request.shipName) || !ShipRules.HasFreeDrone(ship, now)
        || (request.payDiamonds ? account.Diamonds : ShipRules.Gold(ship)) < cost)
      {
        session.Send(new SM_BUILD_RESULT { oId = request.shipOid, type = BuildingType.SHIP, result = BuildResult.ERROR });
        return;
      }
      if (request.payDiamonds)
      {
        account.Diamonds -= cost;
      }
      else
      {
        ShipRules.SpendGold(ship, cost);
      }
      ShipState newShip = new ShipState
      {
        Oid = accounts.NextOid(),
        Name = request.shipName.Trim(),
        Lvl = 1,
        BuildEndTime = ShipRules.BuildEnd(ship, rules.Template(BuildingType.SHIP, 1), now),
        Fuel = ((FuelGeneratorTemplate)rules.Template(BuildingType.FUEL_GENERATOR, 0)).MaxFuel,
        FuelTime = now
      };
      newShip.Collectors.Add(new GoldCollectorState { Oid = accounts.NextOid(), Lvl = 1, GoldTime = now });
      newShip.Storages.Add(new GoldStorageState { Oid = accounts.NextOid(), Lvl = 1 });
      account.Ships.Add(newShip);
      session.Send(statePackets.ShipInfo(newShip));
      SendStorages(session, ship);
      session.Send(statePackets.PlayerInfo(account));
      session.Send(new SM_BUILD_RESULT { oId = newShip.Oid, type = BuildingType.SHIP, result = BuildResult.SUCCESS });
      Achievements.Met<BuyShipAchievement>(account, now, ship);
    }

    /// <summary>
    /// Finishes a running construction now for one diamond per started DIAMOND_SPEED_UP_MINS of
    /// the time left, free at a step of the player's tutorial that the static data names.
    /// </summary>
    internal void InstantBuild (ClientSession session, CM_INSTANT_BUILD request, long now)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      GoldCollectorState collector = ship == null ? null : ship.Collectors.Find(c => c.Oid == request.buildingOid);
      GoldStorageState storage = ship == null ? null : ship.Storages.Find(s => s.Oid == request.buildingOid);
      long buildEnd = ship == null ? 0
        : request.type == BuildingType.SHIP ? ship.BuildEndTime
        : request.type == BuildingType.GOLD_COLLECTOR ? (collector == null ? 0 : collector.BuildEndTime)
        : request.type == BuildingType.GOLD_STORAGE ? (storage == null ? 0 : storage.BuildEndTime)
        : ShipRules.FacilityBuildEnd(ship, request.type);
      int cost = IsTutorialFreeInstantBuild(account, request.type) ? 0
        : (int)Math.Ceiling((buildEnd - now) / (config.GetInt(ClientConfigKey.DIAMOND_SPEED_UP_MINS) * 60000d));
      BuildResult result = buildEnd <= now || account.Diamonds < cost ? BuildResult.ERROR : BuildResult.SUCCESS;
      if (result == BuildResult.SUCCESS)
      {
        account.Diamonds -= cost;
        switch (request.type)
        {
          case BuildingType.SHIP:
            ship.BuildEndTime = now;
            session.Send(statePackets.ShipUpdate(ship));
            break;
          case BuildingType.GOLD_COLLECTOR:
            rules.ProduceGold(ship, collector, now);
            collector.BuildEndTime = now;
            session.Send(CollectorUpdate(collector));
            break;
          case BuildingType.GOLD_STORAGE:
            storage.BuildEndTime = now;
            session.Send(StorageUpdate(storage));
            break;
          default:
            ShipRules.FacilityBuildEnd(ship, request.type) = now;
            session.Send(statePackets.ShipUpdate(ship));
            break;
        }
        session.Send(statePackets.PlayerInfo(account));
      }
      session.Send(new SM_INSTANT_BUILD { shipOid = request.shipOid, buildingOid = request.buildingOid, type = request.type, result = result });
      PayShipUpgradeRewards(session, now);
    }

    /// <summary>
    /// The ship's small tokens go to the player.
    /// </summary>
    internal void CollectSmallTokens (ClientSession session, CM_COLLECT_SMALL_TOKENS request)
    {
      ShipState ship = session.Account.FindShip(request.shipOid);
      if (ship == null || ship.SmallTokens == 0)
      {
        return;
      }
      session.Account.SmallTokens += ship.SmallTokens;
      ship.SmallTokens = 0;
      session.Send(statePackets.ShipUpdate(ship));
      session.Send(statePackets.PlayerInfo(session.Account));
    }

    /// <summary>
    /// Every full FRIEND_POINTS_PER_TOKEN friend points become a small token; the rest stay.
    /// </summary>
    internal void CollectFriendPoints (ClientSession session)
    {
      Account account = session.Account;
      int tokens = account.FriendPoints / FRIEND_POINTS_PER_TOKEN;
      if (tokens == 0)
      {
        return;
      }
      account.SmallTokens += tokens;
      account.FriendPoints -= tokens * FRIEND_POINTS_PER_TOKEN;
      session.Send(statePackets.PlayerInfo(account));
    }

    /// <summary>
    /// Pays DIAMONDS_REWARD_PER_SHIP_LVL for each ship upgrade of the player that has ended, once.
    /// </summary>
    internal void PayShipUpgradeRewards (ClientSession session, long now)
    {
      Account account = session.Account;
      bool paid = false;
      foreach (ShipState ship in account.Ships)
      {
        if (ship.UpgradeRewardDue && ship.BuildEndTime <= now)
        {
          ship.UpgradeRewardDue = false;
          account.Diamonds += config.GetInt(ClientConfigKey.DIAMONDS_REWARD_PER_SHIP_LVL);
          paid = true;
        }
      }
      if (paid)
      {
        session.Send(statePackets.PlayerInfo(account));
      }
    }

    /// <summary>
    /// A next level must exist, the ship's level in force must reach its requirement, a drone must
    /// be free and the storages must hold its cost, which is then spent.
    /// </summary>
    private bool Pay (ShipState ship, BuildingTemplate next, long now)
    {
      ShipFacilityTemplate facility = next as ShipFacilityTemplate;
      if (next == null || (facility != null && ShipRules.LevelInForce(ship.Lvl, ship.BuildEndTime, now) < facility.ShipLvlReq)
        || !ShipRules.HasFreeDrone(ship, now) || ShipRules.Gold(ship) < next.BuildCostGold)
      {
        return false;
      }
      ShipRules.SpendGold(ship, next.BuildCostGold);
      return true;
    }

    /// <summary>
    /// The active tutorial is the first whose step setting is not -1 (finished); its steps that
    /// the static data lists make an instant build of that building type free.
    /// </summary>
    private bool IsTutorialFreeInstantBuild (Account account, BuildingType type)
    {
      foreach (TutorialKey key in Enum.GetValues(typeof(TutorialKey)))
      {
        string setting;
        int step = key == TutorialKey.UNDEFINED ? -1
          : account.Settings.TryGetValue(key.GetSettingKey(), out setting) ? StepOf(setting) : 0;
        if (step != -1)
        {
          return staticData.TutorialFreeInstantBuildData.IsFreeInstantBuild(key, step, type);
        }
      }
      return false;
    }

    private static int StepOf (string setting)
    {
      return System.Text.Json.Nodes.JsonNode.Parse(setting)["value"].GetValue<int>();
    }

    private static ShipState ShipOfCollector (Account account, long collectorOid, out GoldCollectorState collector)
    {
      GoldCollectorState found = null;
      ShipState ship = account.Ships.Find(s => (found = s.Collectors.Find(candidate => candidate.Oid == collectorOid)) != null);
      collector = found;
      return ship;
    }

    private void SendStorages (ClientSession session, ShipState ship)
    {
      foreach (GoldStorageState storage in ship.Storages)
      {
        session.Send(StorageUpdate(storage));
      }
    }

    private static GoldCollectorUpdatePacket CollectorUpdate (GoldCollectorState collector)
    {
      return new GoldCollectorUpdatePacket
      {
        goldCollectorOid = collector.Oid,
        lvl = collector.Lvl,
        goldData = new ProducedResourceData { currentValue = collector.Gold, lastCalculationTime = collector.GoldTime },
        buildEndTime = collector.BuildEndTime
      };
    }

    private static GoldStorageUpdatePacket StorageUpdate (GoldStorageState storage)
    {
      return new GoldStorageUpdatePacket { goldStorageOid = storage.Oid, lvl = storage.Lvl, gold = storage.Gold, buildEndTime = storage.BuildEndTime };
    }

    private static SM_UPGRADE_BUILDING_RESULT UpgradeResult (ShipState ship, long buildingOid, BuildingType type, BuildResult result)
    {
      return new SM_UPGRADE_BUILDING_RESULT { shipOid = ship == null ? 0 : ship.Oid, buildingOid = buildingOid, type = type, result = result };
    }
  }
}
