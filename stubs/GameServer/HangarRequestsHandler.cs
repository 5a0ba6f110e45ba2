// Stand-in for the game server: the hangar's requests (assemble, disassemble, swap a part, reorder,
// rename, paint, enhance), each answered with the reply the client waits for, after the packets
// that carry the change; what the rules refuse changes nothing.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Mech.Config;
using Mech.Model.MechParts;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.StaticData;

namespace GameServer
{
  internal class HangarRequestsHandler
  {
    private const int MECH_SLOTS = 3;

    // The order of CM_ASSEMBLE_MECH.itemOids.
    private static readonly MechPartsEquipSlot[] ASSEMBLY_ORDER =
    {
      MechPartsEquipSlot.PILOT, MechPartsEquipSlot.TORSO, MechPartsEquipSlot.LEFT_ARM, MechPartsEquipSlot.RIGHT_ARM, MechPartsEquipSlot.LEGS
    };

    private readonly AccountStore accounts;
    private readonly StatePackets statePackets;
    private readonly StaticData staticData;
    private readonly Regex mechNameRule;
    private readonly int paintCostDiamonds;
    private readonly int enhanceCostPerSacrifice;

    // Completes the mech achievements (set by the server).
    internal AchievementsHandler Achievements;

    internal HangarRequestsHandler (AccountStore accounts, StatePackets statePackets, StaticData staticData, ClientConfigValues clientConfig)
    {
      this.accounts = accounts;
      this.statePackets = statePackets;
      this.staticData = staticData;
      mechNameRule = new Regex(clientConfig.GetString(ClientConfigKey.MECH_NAME));
      paintCostDiamonds = clientConfig.GetInt(ClientConfigKey.MECH_PART_PAINT_COST_DIAMONDS);
      enhanceCostPerSacrifice = clientConfig.GetInt(ClientConfigKey.ENHANCEMENT_COST_PER_SACRIFICED_ITEM);
    }

    /// <summary>
    /// Five stored parts (pilot, torso, left arm, right arm, legs) become a mech in a free slot of
    /// the player's ship, if the name passes the name rule and the hangar has the power for them.
    /// The mech's full info goes before the reply, which the client answers by looking it up.
    /// </summary>
    internal void AssembleMech (ClientSession session, CM_ASSEMBLE_MECH request, long now)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      List<MechPartState> parts = (request.itemOids ?? new long[0]).Select(oid => account.StoredParts.Find(part => part.Oid == oid)).ToList();
      bool allowed = ship != null && request.slot >= 0 && request.slot < MECH_SLOTS && ship.Mechs.All(mech => mech.Slot != request.slot)
        && IsValidName(request.name) && parts.Count == ASSEMBLY_ORDER.Length && !parts.Contains(null) && parts.Distinct().Count() == parts.Count;
      for (int i = 0; allowed && i < parts.Count; i++)
      {
        allowed = Fits(parts[i], ASSEMBLY_ORDER[i]);
      }
      if (!allowed || PowerLeft(ship, now) < parts.Sum(PowerReq))
      {
        session.Send(new SM_ASSEMBLE_MECH { shipOId = request.shipOid, slot = request.slot, result = BuildResult.ERROR });
        return;
      }
      MechState mech = new MechState { Oid = accounts.NextOid(), Name = request.name, Slot = request.slot };
      for (int i = 0; i < parts.Count; i++)
      {
        mech.Parts[ASSEMBLY_ORDER[i]] = parts[i];
        account.StoredParts.Remove(parts[i]);
      }
      ship.Mechs.Add(mech);
      session.Send(statePackets.FullMech(ship, mech));
      session.Send(new SM_ASSEMBLE_MECH { shipOId = ship.Oid, mechOid = mech.Oid, slot = mech.Slot, result = BuildResult.SUCCESS });
      Achievements.Met<NewMechAchievement>(account, now, ship);
    }

    /// <summary>
    /// The parts go back to storage; a ship keeps its last mech, and storage must have room.
    /// </summary>
    internal void DisassembleMech (ClientSession session, CM_DISASSEMBLE_MECH request, long now)
    {
      Account account = session.Account;
      ShipState ship = ShipOfMech(account, request.mechOid);
      MechState mech = ship == null ? null : ship.Mechs.Find(m => m.Oid == request.mechOid);
      bool allowed = mech != null && ship.Mechs.Count > 1 && account.StoredParts.Count + mech.Parts.Count <= StorageCapacity(account, now);
      if (allowed)
      {
        ship.Mechs.Remove(mech);
        account.StoredParts.AddRange(mech.Parts.Values);
      }
      session.Send(new SM_DISASSEMBLE_MECH { mechOid = request.mechOid, result = allowed ? BuildResult.SUCCESS : BuildResult.ERROR });
    }

    /// <summary>
    /// A stored part takes the place of the mech's part in that slot, which goes to storage, if it
    /// fits the slot and the hangar has the power. A refusal names no mech part, so the client
    /// changes nothing.
    /// </summary>
    internal void SwitchMechPart (ClientSession session, EquippedMechPartUpdate request, long now)
    {
      Account account = session.Account;
      ShipState ship = ShipOfMech(account, request.mechOid);
      MechState mech = ship == null ? null : ship.Mechs.Find(m => m.Oid == request.mechOid);
      MechPartState stored = account.StoredParts.Find(part => part.Oid == request.itemOid);
      MechPartState equipped = null;
      bool allowed = mech != null && stored != null && mech.Parts.TryGetValue(request.equipSlot, out equipped) && Fits(stored, request.equipSlot)
        && PowerLeft(ship, now) >= PowerReq(stored) - PowerReq(equipped);
      if (allowed)
      {
        mech.Parts[request.equipSlot] = stored;
        account.StoredParts.Remove(stored);
        account.StoredParts.Add(equipped);
      }
      session.Send(new MechPartSwitchInfo
      {
        mechItemOid = allowed ? equipped.Oid : 0,
        inventoryItemOid = request.itemOid,
        mechOid = request.mechOid,
        equipSlot = request.equipSlot
      });
      if (allowed)
      {
        Achievements.Met<EquipMechAchievement>(account, now, ship);
      }
    }

    /// <summary>
    /// The listed mechs of one ship take the listed slots, if no two mechs end up in one slot. The
    /// answer is the order the server keeps.
    /// </summary>
    internal void ReorderMechs (ClientSession session, MechsOrderUpdate request)
    {
      MechSlotInfoPacket[] slots = request.mechs ?? new MechSlotInfoPacket[0];
      ShipState ship = slots.Length == 0 ? null : ShipOfMech(session.Account, slots[0].mechOid);
      List<MechState> moved = ship == null ? new List<MechState>() : slots.Select(slot => ship.Mechs.Find(m => m.Oid == slot.mechOid)).ToList();
      bool allowed = ship != null && !moved.Contains(null) && moved.Distinct().Count() == moved.Count
        && slots.All(slot => slot.slot >= 0 && slot.slot < MECH_SLOTS);
      if (allowed)
      {
        IEnumerable<int> taken = ship.Mechs.Except(moved).Select(m => m.Slot).Concat(slots.Select(slot => slot.slot));
        allowed = taken.Distinct().Count() == ship.Mechs.Count;
      }
      if (allowed)
      {
        for (int i = 0; i < moved.Count; i++)
        {
          moved[i].Slot = slots[i].slot;
        }
      }
      session.Send(new MechsOrderUpdate
      {
        mechs = moved.Where(m => m != null).Select(m => new MechSlotInfoPacket { mechOid = m.Oid, slot = m.Slot }).ToArray()
      });
    }

    internal void RenameMech (ClientSession session, CM_MECH_CHANGE_NAME request)
    {
      ShipState ship = ShipOfMech(session.Account, request.mechOid);
      MechState mech = ship == null ? null : ship.Mechs.Find(m => m.Oid == request.mechOid);
      bool ok = mech != null && IsValidName(request.newName);
      if (ok)
      {
        mech.Name = request.newName;
      }
      session.Send(new SM_MECH_CHANGE_NAME { mechOid = request.mechOid, ok = ok, newName = mech == null ? "" : mech.Name });
    }

    /// <summary>
    /// Each listed part of the mech (no pilot, each slot once) takes its new colour for
    /// MECH_PART_PAINT_COST_DIAMONDS diamonds a part.
    /// </summary>
    internal void PaintMech (ClientSession session, CM_MECH_PAINT request)
    {
      Account account = session.Account;
      ShipState ship = ShipOfMech(account, request.mechOid);
      MechState mech = ship == null ? null : ship.Mechs.Find(m => m.Oid == request.mechOid);
      MechPartColorInfoPacket[] changes = request.colorChanges ?? new MechPartColorInfoPacket[0];
      int cost = changes.Length * paintCostDiamonds;
      bool allowed = mech != null && changes.Length > 0 && changes.Select(change => change.slot).Distinct().Count() == changes.Length
        && changes.All(change => change.slot != MechPartsEquipSlot.PILOT && mech.Parts.ContainsKey(change.slot)) && account.Diamonds >= cost;
      if (allowed)
      {
        foreach (MechPartColorInfoPacket change in changes)
        {
          mech.Parts[change.slot].ColorRgb = change.colorRgb;
        }
        account.Diamonds -= cost;
        session.Send(statePackets.PlayerInfo(account));
      }
      session.Send(new SM_MECH_PAINT_RESULT { result = allowed ? MechPaintResult.OK : MechPaintResult.ERROR });
    }

    /// <summary>
    /// Stored parts are sacrificed to a part below its max level: pilots to a pilot, other parts
    /// to a part. Each gives its rarity's feeder strength (three times for the same part) and part
    /// of the points fed into it, up to the last level's points; each costs
    /// ENHANCEMENT_COST_PER_SACRIFICED_ITEM gold from the ship's storages. The removals, the gold
    /// and the new enhancement go before the reply.
    /// </summary>
    internal void EnhanceMechPart (ClientSession session, CM_ENHANCE_MECH_PART request, long now)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      MechPartState target = account.StoredParts.Concat(account.Ships.SelectMany(s => s.Mechs).SelectMany(m => m.Parts.Values))
        .FirstOrDefault(part => part.Oid == request.itemToBeEnhanced);
      List<MechPartState> sacrifices = (request.itemsToBeSacrificed ?? new long[0]).Select(oid => account.StoredParts.Find(part => part.Oid == oid)).ToList();
      int cost = sacrifices.Count * enhanceCostPerSacrifice;
      bool allowed = ship != null && target != null && sacrifices.Count > 0 && !sacrifices.Contains(null) && !sacrifices.Contains(target)
        && sacrifices.Distinct().Count() == sacrifices.Count && sacrifices.All(part => IsPilot(part) == IsPilot(target))
        && statePackets.EnhancementInfo(target).enhanceLevel < target.MaxLvl && ShipRules.Gold(ship) >= cost;
      if (!allowed)
      {
        session.Send(new SM_MECH_PART_ENHANCE_RESULT { result = MechPartEnhanceResult.ERROR });
        return;
      }
      ItemEnhancementData enhancement = staticData.ItemEnhancementData;
      int points = target.FeedPoints;
      foreach (MechPartState part in sacrifices)
      {
        points += enhancement.FeederStrengthList[Template(part).Rarity].FeederStrength * (part.ItemId == target.ItemId ? 3 : 1);
        points += (int)(part.FeedPoints * enhancement.FeedPointsModFromSacrificedItems);
        account.StoredParts.Remove(part);
        session.Send(new SM_REMOVE_MECH_PART { itemOid = part.Oid });
      }
      target.FeedPoints = System.Math.Min(points, enhancement.FeedPointsForLevels[enhancement.FeedPointsForLevels.Length - 1]);
      ShipRules.SpendGold(ship, cost);
      foreach (GoldStorageState storage in ship.Storages)
      {
        session.Send(new GoldStorageUpdatePacket { goldStorageOid = storage.Oid, lvl = storage.Lvl, gold = storage.Gold, buildEndTime = storage.BuildEndTime });
      }
      session.Send(new MechPartEnhanceInfoUpdatePacket { itemOid = target.Oid, enhanceInfo = statePackets.EnhancementInfo(target) });
      session.Send(new SM_MECH_PART_ENHANCE_RESULT { result = MechPartEnhanceResult.SUCCESS });
      if (statePackets.EnhancementInfo(target).enhanceLevel >= target.MaxLvl)
      {
        Achievements.Met<MaxEnhanceAchievement>(account, now, ship);
      }
    }

    private bool IsValidName (string name)
    {
      return name != null && mechNameRule.IsMatch(name);
    }

    private static ShipState ShipOfMech (Account account, long mechOid)
    {
      return account.Ships.Find(ship => ship.Mechs.Any(mech => mech.Oid == mechOid));
    }

    private MechPartTemplate Template (MechPartState part)
    {
      return staticData.MechPartsData.ItemList[part.ItemId];
    }

    private int PowerReq (MechPartState part)
    {
      return Template(part).PowerReq;
    }

    private bool IsPilot (MechPartState part)
    {
      return Template(part) is PilotTemplate;
    }

    private bool Fits (MechPartState part, MechPartsEquipSlot slot)
    {
      MechPartTemplate template = Template(part);
      switch (slot)
      {
        case MechPartsEquipSlot.PILOT: return template is PilotTemplate;
        case MechPartsEquipSlot.TORSO: return template is TorsoMechPartTemplate;
        case MechPartsEquipSlot.LEFT_ARM:
        case MechPartsEquipSlot.RIGHT_ARM: return template is ArmMechPartTemplate;
        case MechPartsEquipSlot.LEGS: return template is LegsMechPartTemplate;
        default: return false;
      }
    }

    /// <summary>
    /// The max power of the hangar's level in force less what the ship's mechs take.
    /// </summary>
    private int PowerLeft (ShipState ship, long now)
    {
      return staticData.HangarData.HangarList[ShipRules.LevelInForce(ship.HangarLvl, ship.HangarBuildEnd, now)].MaxPower
        - ship.Mechs.SelectMany(mech => mech.Parts.Values).Sum(PowerReq);
    }

    private int StorageCapacity (Account account, long now)
    {
      return account.PartsBaseCapacity
        + account.Ships.Sum(ship => staticData.WarehouseData.WarehouseList[ShipRules.LevelInForce(ship.WarehouseLvl, ship.WarehouseBuildEnd, now)].AddInvCapacity);
    }
  }
}
