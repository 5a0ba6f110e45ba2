// Stand-in for the game server: a ship of an account, with its buildings, mechs and technologies.
using System.Collections.Generic;

namespace GameServer
{
  internal class ShipState
  {
    internal long Oid;
    internal string Name;
    internal int Lvl;
    internal long BuildEndTime;
    internal double Fuel;
    internal long FuelTime;
    internal int SmallTokens;
    internal int CurrentPlanetId;
    internal int TechnologyPoints;
    internal int AdditionalBuildDrones;
    // The diamond reward of the running ship upgrade is paid when it ends.
    internal bool UpgradeRewardDue;

    // Multipliers from the ship's technologies; 1 without any.
    internal double FocusRegenMod = 1;
    internal double FuelRegenMod = 1;
    internal double GoldProductionMod = 1;
    internal double BuildTimeMod = 1;

    internal int ResearchCenterLvl;
    internal long ResearchCenterBuildEnd;
    internal int FuelGeneratorLvl;
    internal long FuelGeneratorBuildEnd;
    internal int WarehouseLvl;
    internal long WarehouseBuildEnd;
    internal int CrewQuarterLvl;
    internal long CrewQuarterBuildEnd;
    internal int HangarLvl;
    internal long HangarBuildEnd;

    internal readonly List<GoldCollectorState> Collectors = new List<GoldCollectorState>();
    internal readonly List<GoldStorageState> Storages = new List<GoldStorageState>();
    internal readonly List<MechState> Mechs = new List<MechState>();
    // Technology id to level.
    internal readonly Dictionary<int, int> Technologies = new Dictionary<int, int>();
    // The two consumables taken into battle (0 = none).
    internal int ExtraSkillItem1;
    internal int ExtraSkillItem2;
  }
}
