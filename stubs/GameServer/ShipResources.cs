// Stand-in for the game server: the gold in a ship's storages and the fuel in its tank, as the
// static data's building levels give them. A building under construction works at the level below
// the one it is being built to (the client counts its capacity the same way).
using System;
using System.Collections.Generic;
using Mech.StaticData;

namespace GameServer
{
  internal class ShipResources
  {
    private readonly StaticData staticData;

    internal ShipResources (StaticData staticData)
    {
      this.staticData = staticData;
    }

    internal static int WorkingLvl (int lvl, long buildEndTime, long now)
    {
      return buildEndTime > now && lvl > 0 ? lvl - 1 : lvl;
    }

    internal int Capacity (GoldStorageState storage, long now)
    {
      return staticData.GoldStorageData.GoldStorageList[WorkingLvl(storage.Lvl, storage.BuildEndTime, now)].Capacity;
    }

    internal int Gold (ShipState ship)
    {
      int gold = 0;
      foreach (GoldStorageState storage in ship.Storages)
      {
        gold += storage.Gold;
      }
      return gold;
    }

    internal int FreeSpace (ShipState ship, long now)
    {
      int space = 0;
      foreach (GoldStorageState storage in ship.Storages)
      {
        space += Math.Max(0, Capacity(storage, now) - storage.Gold);
      }
      return space;
    }

    /// <summary>
    /// Fills the storages in order up to their capacity (whatever does not fit is lost); returns
    /// the storages that changed.
    /// </summary>
    internal List<GoldStorageState> AddGold (ShipState ship, int amount, long now)
    {
      List<GoldStorageState> changed = new List<GoldStorageState>();
      foreach (GoldStorageState storage in ship.Storages)
      {
        int added = Math.Min(amount, Math.Max(0, Capacity(storage, now) - storage.Gold));
        if (added > 0)
        {
          storage.Gold += added;
          amount -= added;
          changed.Add(storage);
        }
      }
      return changed;
    }

    /// <summary>
    /// Takes the amount from the storages in order (the caller has checked that the ship holds
    /// it); returns the storages that changed.
    /// </summary>
    internal List<GoldStorageState> TakeGold (ShipState ship, int amount)
    {
      List<GoldStorageState> changed = new List<GoldStorageState>();
      foreach (GoldStorageState storage in ship.Storages)
      {
        int taken = Math.Min(amount, storage.Gold);
        if (taken > 0)
        {
          storage.Gold -= taken;
          amount -= taken;
          changed.Add(storage);
        }
      }
      return changed;
    }

    internal int MaxFuel (ShipState ship, long now)
    {
      return FuelGenerator(ship, now).MaxFuel;
    }

    /// <summary>
    /// The fuel in the tank now: the fuel at FuelTime plus what the generator has made since, up
    /// to the tank's size (fuel above it, from a gift, is kept but does not grow).
    /// </summary>
    internal double Fuel (ShipState ship, long now)
    {
      FuelGeneratorTemplate generator = FuelGenerator(ship, now);
      if (ship.Fuel >= generator.MaxFuel)
      {
        return ship.Fuel;
      }
      double produced = generator.FuelRegenPerMin * ship.FuelRegenMod * (now - ship.FuelTime) / 60000.0;
      return Math.Min(generator.MaxFuel, ship.Fuel + Math.Max(0, produced));
    }

    private FuelGeneratorTemplate FuelGenerator (ShipState ship, long now)
    {
      return staticData.FuelGeneratorData.FuelGeneratorList[WorkingLvl(ship.FuelGeneratorLvl, ship.FuelGeneratorBuildEnd, now)];
    }
  }
}
