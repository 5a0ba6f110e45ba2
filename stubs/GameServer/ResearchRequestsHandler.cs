// Stand-in for the game server: the research centre's requests. A technology's next level (from
// static_data.xml) costs one of the ship's technology points, one of which is held back while the
// research centre is being built (as the client counts them), and needs the level of the
// technology its template requires; resetting the tree gives the points back for
// TECHNOLOGY_RESET_COST_DIAMONDS diamonds. The ship's modifiers follow its technologies.
using System.Linq;
using Mech.Config;
using Mech.Model.Ship.Technology;
using Mech.Network.Packets;
using Mech.StaticData;

namespace GameServer
{
  internal class ResearchRequestsHandler
  {
    private readonly StatePackets statePackets;
    private readonly StaticData staticData;
    private readonly ClientConfigValues clientConfig;

    // Completes the maxed technology achievements (set by the server).
    internal AchievementsHandler Achievements;

    internal ResearchRequestsHandler (StatePackets statePackets, StaticData staticData, ClientConfigValues clientConfig)
    {
      this.statePackets = statePackets;
      this.staticData = staticData;
      this.clientConfig = clientConfig;
    }

    /// <summary>
    /// Refused with OTHER for an unknown ship or technology, one at its last level or one whose
    /// requirement is not met, with NOT_ENOUGH_BUILD_TECH without a technology point to spend.
    /// The answer carries the technology's level after the request.
    /// </summary>
    internal void BuyTechnology (ClientSession session, CM_BUY_TECHNOLOGY request, long now)
    {
      ShipState ship = session.Account.FindShip(request.shipOid);
      int lvl = ship == null ? 0 : Level(ship, request.technologyId);
      TechnologyTemplate next = ship == null ? null : staticData.TechnologyData.GetTechnologyTemplate(request.technologyId, lvl + 1);
      TechnologyBuyResult result;
      if (next == null || next.Reqs != null && Level(ship, next.Reqs.Id) < next.Reqs.Lvl)
      {
        result = TechnologyBuyResult.OTHER;
      }
      else if (ship.TechnologyPoints - (ship.ResearchCenterBuildEnd > now ? 1 : 0) < 1)
      {
        result = TechnologyBuyResult.NOT_ENOUGH_BUILD_TECH;
      }
      else
      {
        lvl++;
        ship.Technologies[request.technologyId] = lvl;
        ship.TechnologyPoints--;
        ApplyModifiers(ship);
        session.Send(statePackets.ShipUpdate(ship));
        result = TechnologyBuyResult.SUCCESS;
      }
      session.Send(new SM_BUY_TECHNOLOGY
      {
        shipOid = request.shipOid,
        result = result,
        technology = new TechnologyInfo { technologyId = request.technologyId, lvl = lvl }
      });
      if (result == TechnologyBuyResult.SUCCESS && staticData.TechnologyData.GetTechnologyTemplate(request.technologyId, lvl + 1) == null)
      {
        Achievements.Met<MaxedTechnologyAchievement>(session.Account, now, ship);
      }
    }

    /// <summary>
    /// Every technology level researched on the ship gives its point back; refused (ERROR) when
    /// the ship has none or the player has too few diamonds.
    /// </summary>
    internal void ResetTechnologies (ClientSession session, CM_RESET_TECHNOLOGIES request)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      int cost = clientConfig.GetInt(ClientConfigKey.TECHNOLOGY_RESET_COST_DIAMONDS);
      bool reset = ship != null && ship.Technologies.Count > 0 && account.Diamonds >= cost;
      if (reset)
      {
        account.Diamonds -= cost;
        ship.TechnologyPoints += ship.Technologies.Values.Sum();
        ship.Technologies.Clear();
        ApplyModifiers(ship);
        session.Send(statePackets.ShipUpdate(ship));
        session.Send(statePackets.PlayerInfo(account));
      }
      session.Send(new SM_RESET_TECHNOLOGIES { shipOid = request.shipOid, result = reset ? TechnologyResetResult.OK : TechnologyResetResult.ERROR });
    }

    private static int Level (ShipState ship, int technologyId)
    {
      int lvl;
      return ship.Technologies.TryGetValue(technologyId, out lvl) ? lvl : 0;
    }

    /// <summary>
    /// Each modifier is 1 plus the percentages (the static data's "per" modifiers) of the ship's
    /// technologies at their levels.
    /// </summary>
    private void ApplyModifiers (ShipState ship)
    {
      ship.GoldProductionMod = ship.BuildTimeMod = ship.FuelRegenMod = ship.FocusRegenMod = 1;
      foreach (var technology in ship.Technologies)
      {
        StatModifiers modifiers = staticData.TechnologyData.GetTechnologyTemplate(technology.Key, technology.Value).ShipModifiers;
        foreach (StatPerModifier modifier in modifiers == null ? Enumerable.Empty<StatPerModifier>() : modifiers.Modifiers.OfType<StatPerModifier>())
        {
          double change = modifier.Value / 100d;
          switch (modifier.StatType)
          {
            case StatType.SHIP_GOLD_PRODUCTION: ship.GoldProductionMod += change; break;
            case StatType.SHIP_BUILDING_TIME: ship.BuildTimeMod += change; break;
            case StatType.SHIP_FUEL_REGEN: ship.FuelRegenMod += change; break;
            case StatType.SHIP_FOCUS_REGEN: ship.FocusRegenMod += change; break;
          }
        }
      }
    }
  }
}
