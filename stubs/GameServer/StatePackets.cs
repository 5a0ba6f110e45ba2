// Stand-in for the game server: the packets that describe an account's state to the client,
// built from the state the server keeps and the static data.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Mech.Model.Galaxy;
using Mech.Model.MechParts;
using Mech.Model.Player.Settings;
using Mech.Network.Packets;
using Mech.StaticData;

namespace GameServer
{
  /// <summary>
  /// Turns account, ship, mail and mech part state into the client's packets mostly by copying
  /// fields one to one. Fuel and collector gold go out as the stored value and its calculation
  /// time, not worked out to the present. ShipUpdate carries the ship's own fields, while ShipInfo
  /// also lists its collectors, storages, mechs and technologies. Stored and equipped parts share
  /// FillMechPart, so both carry enhancement info, the only thing read from the static data, where
  /// EnhancementInfo walks the feed point thresholds level by level. Player settings are rebuilt as
  /// JSON, with each stored value parsed as an object and its members copied beside its key.
  /// </summary>
  internal class StatePackets
  {
    private readonly StaticData staticData;

    internal StatePackets (StaticData staticData)
    {
      this.staticData = staticData;
    }

    internal PlayerInfoPacket PlayerInfo (Account account)
    {
      return new PlayerInfoPacket
      {
        playerOid = account.PlayerOid,
        name = account.PlayerName,
        userName = account.UniqueIdentifier,
        smallTokens = account.SmallTokens,
        largeTokens = account.LargeTokens,
        rareTokens = account.RareTokens,
        ultraTokens = account.UltraTokens,
        diamonds = account.Diamonds,
        rankingPoints = account.RankingPoints,
        rank = account.Rank,
        winstreak = account.WinStreak,
        friendPoints = account.FriendPoints,
        referalsCount = account.ReferralsCount,
        lastLoginTime = account.LastLoginTime,
        consecutiveLogins = account.ConsecutiveLogins,
        allyFights = new ProducedResourceData()
      };
    }

    /// <summary>
    /// {"settings":[{"key":KEY, ...the members of the value the client stored}]}.
    /// </summary>
    internal SM_PLAYER_SETTINGS PlayerSettings (Account account)
    {
      JsonArray settings = new JsonArray();
      foreach (KeyValuePair<PlayerSettingKey, string> setting in account.Settings)
      {
        JsonObject entry = new JsonObject { ["key"] = setting.Key.ToString() };
        foreach (KeyValuePair<string, JsonNode> member in JsonNode.Parse(setting.Value).AsObject())
        {
          entry[member.Key] = member.Value == null ? null : member.Value.DeepClone();
        }
        settings.Add(entry);
      }
      return new SM_PLAYER_SETTINGS { json = new JsonObject { ["settings"] = settings }.ToJsonString() };
    }

    /// <summary>
    /// The player has not joined a galactic war.
    /// </summary>
    internal SM_GALACTIC_WAR_INFO NoGalacticWar ()
    {
      return new SM_GALACTIC_WAR_INFO
      {
        side = Faction.NONE,
        planets = new PlanetInfoPacket[0]
      };
    }

    internal MechPartsInfoPacket MechParts (Account account)
    {
      return new MechPartsInfoPacket
      {
        baseCapacity = account.PartsBaseCapacity,
        items = account.StoredParts.Select(MechPart).ToArray()
      };
    }

    internal SM_PLAYER_INVENTORY Inventory (Account account)
    {
      return new SM_PLAYER_INVENTORY
      {
        items = account.Inventory.Select(item => new InventoryItemInfoPacket { itemId = item.Key, newCount = item.Value }).ToArray()
      };
    }

    internal ShipInfoPacket ShipInfo (ShipState ship)
    {
      return new ShipInfoPacket
      {
        shipOid = ship.Oid,
        name = ship.Name,
        lvl = ship.Lvl,
        fuelData = new ProducedResourceData { currentValue = ship.Fuel, lastCalculationTime = ship.FuelTime },
        smallTokens = ship.SmallTokens,
        buildEndTime = ship.BuildEndTime,
        currentPlanetId = ship.CurrentPlanetId,
        technologyPoints = ship.TechnologyPoints,
        researchCenterLvl = ship.ResearchCenterLvl,
        researchCenterBuildEnd = ship.ResearchCenterBuildEnd,
        fuelGeneratorLvl = ship.FuelGeneratorLvl,
        fuelGeneratorBuildEnd = ship.FuelGeneratorBuildEnd,
        warehouseLvl = ship.WarehouseLvl,
        warehouseBuildEnd = ship.WarehouseBuildEnd,
        crewQuarterLvl = ship.CrewQuarterLvl,
        crewQuarterBuildEnd = ship.CrewQuarterBuildEnd,
        hangarLvl = ship.HangarLvl,
        hangarBuildEnd = ship.HangarBuildEnd,
        focusRegenMod = ship.FocusRegenMod,
        fuelRegenMod = ship.FuelRegenMod,
        goldProductionMod = ship.GoldProductionMod,
        buildTimeMod = ship.BuildTimeMod,
        additionalBuildDrones = ship.AdditionalBuildDrones,
        collectors = ship.Collectors.Select(collector => new GoldCollectorInfoPacket
        {
          goldCollectorOid = collector.Oid,
          shipOid = ship.Oid,
          lvl = collector.Lvl,
          goldData = new ProducedResourceData { currentValue = collector.Gold, lastCalculationTime = collector.GoldTime },
          buildEndTime = collector.BuildEndTime
        }).ToArray(),
        storages = ship.Storages.Select(storage => new GoldStorageInfoPacket
        {
          goldStorageOid = storage.Oid,
          shipOid = ship.Oid,
          lvl = storage.Lvl,
          gold = storage.Gold,
          buildEndTime = storage.BuildEndTime
        }).ToArray(),
        mechs = ship.Mechs.Select(mech => FullMech(ship, mech)).ToArray(),
        technologies = ship.Technologies.Select(technology => new TechnologyInfo { technologyId = technology.Key, lvl = technology.Value }).ToArray()
      };
    }

    internal ShipUpdatePacket ShipUpdate (ShipState ship)
    {
      return new ShipUpdatePacket
      {
        shipOid = ship.Oid,
        name = ship.Name,
        fuelData = new ProducedResourceData { currentValue = ship.Fuel, lastCalculationTime = ship.FuelTime },
        smallTokens = ship.SmallTokens,
        lvl = ship.Lvl,
        buildEndTime = ship.BuildEndTime,
        currentPlanetId = ship.CurrentPlanetId,
        technologyPoints = ship.TechnologyPoints,
        researchCenterLvl = ship.ResearchCenterLvl,
        researchCenterBuildEnd = ship.ResearchCenterBuildEnd,
        fuelGeneratorLvl = ship.FuelGeneratorLvl,
        fuelGeneratorBuildEnd = ship.FuelGeneratorBuildEnd,
        warehouseLvl = ship.WarehouseLvl,
        warehouseBuildEnd = ship.WarehouseBuildEnd,
        crewQuarterLvl = ship.CrewQuarterLvl,
        crewQuarterBuildEnd = ship.CrewQuarterBuildEnd,
        hangarLvl = ship.HangarLvl,
        hangarBuildEnd = ship.HangarBuildEnd,
        focusRegenMod = ship.FocusRegenMod,
        fuelRegenMod = ship.FuelRegenMod,
        goldProductionMod = ship.GoldProductionMod,
        buildTimeMod = ship.BuildTimeMod,
        additionalBuildDrones = ship.AdditionalBuildDrones
      };
    }

    internal GoldStorageUpdatePacket GoldStorageUpdate (GoldStorageState storage)
    {
      return new GoldStorageUpdatePacket
      {
        goldStorageOid = storage.Oid,
        lvl = storage.Lvl,
        gold = storage.Gold,
        buildEndTime = storage.BuildEndTime
      };
    }

    internal SM_SHIP_EXTRA_SKILLS ShipExtraSkills (ShipState ship)
    {
      return new SM_SHIP_EXTRA_SKILLS { shipOid = ship.Oid, itemId1 = ship.ExtraSkillItem1, itemId2 = ship.ExtraSkillItem2 };
    }

    internal SM_ALLIES_INFO Allies (Account account)
    {
      return new SM_ALLIES_INFO
      {
        allies = account.Allies.Select(AllyInfo).ToArray(),
        requestSent = account.SentInvitations.Select(AllyInfo).ToArray(),
        requestReceived = account.ReceivedInvitations.Select(AllyInfo).ToArray()
      };
    }

    /// <summary>
    /// Another player as an ally row shows it: its ships and mechs, and when it last logged in.
    /// </summary>
    internal ExAllyInfoPacketData AllyInfo (Account other)
    {
      return new ExAllyInfoPacketData
      {
        playerOid = other.PlayerOid,
        playerName = other.PlayerName,
        ships = other.Ships.Count,
        mechs = other.Ships.Sum(ship => ship.Mechs.Count),
        lastOnlineTime = other.LoginTime
      };
    }

    internal MailPacket Mail (MailState mail)
    {
      return new MailPacket
      {
        mailOid = mail.Oid,
        type = mail.Type,
        timestamp = mail.Timestamp,
        unread = mail.Unread,
        sender = mail.Sender,
        message = mail.Message,
        creditsAttached = mail.Credits,
        smallTokensAttached = mail.SmallTokens,
        largeTokensAttached = mail.LargeTokens,
        rareTokensAttached = mail.RareTokens,
        ultraTokensAttached = mail.UltraTokens,
        fuelAttached = mail.Fuel,
        diamondsAttached = mail.Diamonds
      };
    }

    internal FullMechInfoPacket FullMech (ShipState ship, MechState mech)
    {
      return new FullMechInfoPacket
      {
        mechOid = mech.Oid,
        shipOid = ship.Oid,
        name = mech.Name,
        slot = mech.Slot,
        equippedItems = mech.Parts.Select(part => EquippedMechPart(mech, part.Key, part.Value)).ToArray()
      };
    }

    internal MechPartInfoPacket MechPart (MechPartState part)
    {
      MechPartInfoPacket packet = new MechPartInfoPacket();
      FillMechPart(packet, part);
      return packet;
    }

    private EquippedMechPartInfoPacket EquippedMechPart (MechState mech, MechPartsEquipSlot slot, MechPartState part)
    {
      EquippedMechPartInfoPacket packet = new EquippedMechPartInfoPacket { mechOid = mech.Oid, equipSlot = slot };
      FillMechPart(packet, part);
      return packet;
    }

    private void FillMechPart (MechPartInfoPacket packet, MechPartState part)
    {
      packet.itemOid = part.Oid;
      packet.itemId = part.ItemId;
      packet.colorRGB = part.ColorRgb;
      packet.maxLvl = part.MaxLvl;
      packet.enhanceInfo = EnhancementInfo(part);
      packet.passiveSkillId = part.PassiveSkillId;
      packet.activeSkillId0 = part.ActiveSkillId0;
      packet.activeSkillId1 = part.ActiveSkillId1;
      packet.activeSkillId2 = part.ActiveSkillId2;
    }

    /// <summary>
    /// The highest level whose feed point threshold the part has reached (up to its max level),
    /// with the thresholds of that level and the next.
    /// </summary>
    internal MechPartEnhancementInfo EnhancementInfo (MechPartState part)
    {
      int[] feedPointsForLevels = staticData.ItemEnhancementData.FeedPointsForLevels;
      int level = 1;
      int currentLevelPoints = 0;
      int nextLevelPoints = 0;
      for (int i = 1; i <= part.MaxLvl && i <= feedPointsForLevels.Length; i++)
      {
        nextLevelPoints = feedPointsForLevels[i - 1];
        if (nextLevelPoints > part.FeedPoints)
        {
          break;
        }
        currentLevelPoints = nextLevelPoints;
        level = i;
      }
      return new MechPartEnhancementInfo
      {
        enhanceLevel = level,
        feederPointsTotal = part.FeedPoints,
        feederPointsForCurrentLevel = currentLevelPoints,
        feederPointsForNextLevel = nextLevelPoints
      };
    }
  }
}
