using System.Linq;
using GameServer;
using Mech.Config;
using Mech.Model.Galaxy;
using Mech.Model.Mailbox;
using Mech.Network.Packets;
using Mech.StaticData;
using Xunit;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The server stand-in's rules of the galactic war: sides, landing, the bulletin board, and the
  /// ends of a planet's conflict and of the war (who keeps a planet, its protection, the conflicts
  /// that follow, ranks and reward mails).
  /// </summary>
  public class GalacticWarRulesTests
  {
    private const long Now = 1000000;
    private const long HourMs = 60L * 60 * 1000;

    private readonly Server server = new Server();
    private readonly GalacticWarHandler wars;
    private readonly Account playerA = new Account { PlayerOid = 1, PlayerName = "A" };
    private readonly Account playerB = new Account { PlayerOid = 2, PlayerName = "B" };

    public GalacticWarRulesTests ()
    {
      StaticDataLoader staticDataLoader = new StaticDataLoader();
      staticDataLoader.Initialize();
      Mech.StaticData.StaticData staticData = staticDataLoader.DATA;
      wars = new GalacticWarHandler(server, new AccountStore(staticData, 0), new StatePackets(staticData), staticData, new ClientConfigValues("", 0), Now);
      // The war's ends meet the war achievements, as the started server's handler does.
      server.Achievements = new AchievementsHandler(server, new AccountStore(staticData, 0), new StatePackets(staticData), staticData);
      wars.War.Members[1] = new GalacticWarState.Member { Account = playerA, Side = Faction.FACTION_A };
      wars.War.Members[2] = new GalacticWarState.Member { Account = playerB, Side = Faction.FACTION_B };
      playerA.Ships.Add(new ShipState { Oid = 10 });
      playerB.Ships.Add(new ShipState { Oid = 20 });
    }

    [Fact]
    public void WarStartsWithTheBorderPlanetsInConflict ()
    {
      // Planets 1-3 are A's, 4-6 B's, each linked to the next two: 2-5 border the other side.
      Assert.Equal(new[] { 2, 3, 4, 5 }, wars.War.Planets.Values.Where(p => p.Status == GalacticPlanetsStatus.IN_CONFLICT).Select(p => p.PlanetId));
      Assert.All(wars.War.Planets.Values.Where(p => p.Status == GalacticPlanetsStatus.IN_CONFLICT), p => Assert.Equal(Now + server.PlanetWarMillis, p.EndTime));
      Assert.True(wars.War.Planets[1].Hq && wars.War.Planets[6].Hq && !wars.War.Planets[3].Hq);
    }

    [Fact]
    public void AttackersBelowThePointsToConquerLeaveThePlanetToItsOwnersAndANewConflictStarts ()
    {
      PlanetState planet = wars.War.Planets[3];
      wars.AddFactionPoints(playerB, 3, 999);
      wars.AddFactionPoints(playerA, 3, 10);
      EndConflict(planet, Now + 5);

      Assert.Equal(Faction.FACTION_A, planet.OwnedBy);
      Assert.Equal(GalacticPlanetsStatus.IN_CONFLICT, planet.Status);
      Assert.Equal(Now + 5 + server.PlanetWarMillis, planet.EndTime);
      Assert.Equal(0, planet.FactionAPoints + planet.FactionBPoints);
      MailState lost = Assert.Single(playerB.Mails);
      Assert.Equal(MailType.GW_PLANET_LOSE, lost.Type);
      Assert.Equal("Cyrene\t1", lost.Message);
      Assert.Equal(0, lost.Credits);
      // Ranked second on the planet, behind B.
      MailState won = Assert.Single(playerA.Mails);
      Assert.Equal(MailType.GW_PLANET_VICTORY, won.Type);
      Assert.Equal("Cyrene\t2", won.Message);
      Assert.Equal(600, won.Credits);
    }

    [Fact]
    public void OwnersWithThePointsToConquerDefendThePlanetWhichIsProtectedUntilItsProtectionEnds ()
    {
      PlanetState planet = wars.War.Planets[3];
      // A tie at the points to conquer: the attackers need more than the owners.
      wars.AddFactionPoints(playerA, 3, 1000);
      wars.AddFactionPoints(playerB, 3, 1000);
      EndConflict(planet, Now + 5);

      Assert.Equal(Faction.FACTION_A, planet.OwnedBy);
      Assert.Equal(GalacticPlanetsStatus.NOT_IN_CONFLICT, planet.Status);
      Assert.Equal(Now + 5 + 12 * HourMs, planet.EndTime);
      // Points go only to a planet in conflict.
      wars.AddFactionPoints(playerB, 3, 50);
      Assert.Equal(0, planet.FactionBPoints);

      wars.Tick(planet.EndTime);
      Assert.Equal(GalacticPlanetsStatus.IN_CONFLICT, planet.Status);
    }

    [Fact]
    public void ConqueredPlanetChangesSidesAndTheConqueredSidesNextPlanetComesIntoConflict ()
    {
      PlanetState planet = wars.War.Planets[4];
      wars.AddFactionPoints(playerA, 4, 1000);
      EndConflict(planet, Now + 5);

      Assert.Equal(Faction.FACTION_A, planet.OwnedBy);
      Assert.Equal(Now + 5 + 24 * HourMs, planet.EndTime);
      Assert.Equal(GalacticPlanetsStatus.IN_CONFLICT, wars.War.Planets[6].Status);
      Assert.Equal(GalacticPlanetsStatus.NOT_IN_CONFLICT, wars.War.Planets[1].Status);
    }

    [Fact]
    public void WarEndsInATieWhenBothSidesHoldAsManyPlanetsAndANewWarStarts ()
    {
      long oid = wars.War.Oid;
      wars.AddFactionPoints(playerB, 2, 10);
      playerA.Ships[0].CurrentPlanetId = 3;
      wars.Tick(wars.War.EndTime);

      // B won more points: rank 1 and 2 of the lose table.
      Assert.Equal(MailType.GW_TIE, Assert.Single(playerB.Mails).Type);
      Assert.Equal(10, playerB.Mails[0].Diamonds);
      Assert.Equal(6, Assert.Single(playerA.Mails).Diamonds);
      Assert.Equal(0, playerA.Ships[0].CurrentPlanetId);
      Assert.NotEqual(oid, wars.War.Oid);
      Assert.Empty(wars.War.Members);
      Assert.Equal(Faction.NONE, wars.War.SideOf(playerA));
    }

    [Fact]
    public void PlayersJoinTheSideWithFewerPlayersOrTheSideOfTheirAllyAlreadyInTheWar ()
    {
      Account c = new Account { PlayerOid = 3 }, d = new Account { PlayerOid = 4 }, e = new Account { PlayerOid = 5 }, f = new Account { PlayerOid = 6 };
      wars.Join(c);
      wars.Join(d);
      Assert.Equal(Faction.FACTION_A, wars.War.SideOf(c));
      Assert.Equal(Faction.FACTION_B, wars.War.SideOf(d));
      e.Allies.Add(c);
      wars.JoinAlly(e, new CM_JOIN_ALLY_GALACTIC_WAR { playerOid = 3 });
      Assert.Equal(Faction.FACTION_A, wars.War.SideOf(e));

      // Refused: a player in the war who is no ally, an ally who is not in the war, a player who
      // already is.
      f.Allies.Add(new Account { PlayerOid = 99 });
      wars.JoinAlly(f, new CM_JOIN_ALLY_GALACTIC_WAR { playerOid = 3 });
      wars.JoinAlly(f, new CM_JOIN_ALLY_GALACTIC_WAR { playerOid = 99 });
      d.Allies.Add(c);
      wars.JoinAlly(d, new CM_JOIN_ALLY_GALACTIC_WAR { playerOid = 3 });
      Assert.Equal(Faction.NONE, wars.War.SideOf(f));
      Assert.Equal(Faction.FACTION_B, wars.War.SideOf(d));
    }

    [Fact]
    public void ShipsLandOnlyOnPlanetsInConflictOfTheirPlayersWar ()
    {
      ShipState ship = playerA.Ships[0];
      wars.LandOnPlanet(playerA, new CM_LAND_ON_PLANET { shipOid = 10, planetId = 1 });
      Assert.Equal(0, ship.CurrentPlanetId);
      wars.LandOnPlanet(playerA, new CM_LAND_ON_PLANET { shipOid = 10, planetId = 3 });
      Assert.Equal(3, ship.CurrentPlanetId);
      wars.LandOnPlanet(playerA, new CM_LAND_ON_PLANET { shipOid = 10, planetId = 0 });
      Assert.Equal(0, ship.CurrentPlanetId);

      Account outsider = new Account { PlayerOid = 7 };
      outsider.Ships.Add(new ShipState { Oid = 70 });
      wars.LandOnPlanet(outsider, new CM_LAND_ON_PLANET { shipOid = 70, planetId = 3 });
      Assert.Equal(0, outsider.Ships[0].CurrentPlanetId);
    }

    [Fact]
    public void BulletinTakesOneNonEmptyPostAPlayerForAPlanetInConflictAndOnlyItsAuthorRemovesIt ()
    {
      wars.BulletinPost(playerA, new CM_BULLETIN_POST { text = "  ", planetId = 3 }, Now);
      wars.BulletinPost(playerA, new CM_BULLETIN_POST { text = "Help", planetId = 1 }, Now);
      wars.BulletinPost(playerA, new CM_BULLETIN_POST { text = new string('x', 141), planetId = 3 }, Now);
      Assert.Empty(wars.War.Posts);

      wars.BulletinPost(playerA, new CM_BULLETIN_POST { text = " Help ", planetId = 3 }, Now);
      wars.BulletinPost(playerA, new CM_BULLETIN_POST { text = "Again", planetId = 4 }, Now);
      GalacticWarState.BulletinPost post = Assert.Single(wars.War.Posts);
      Assert.Equal("Help", post.Text);

      wars.BulletinRemovePost(playerB, new CM_BULLETIN_REMOVE_POST { messageId = post.MsgId });
      Assert.Single(wars.War.Posts);
      wars.BulletinRemovePost(playerA, new CM_BULLETIN_REMOVE_POST { messageId = post.MsgId });
      Assert.Empty(wars.War.Posts);
      Assert.Equal(2, wars.War.BulletinChanges);
    }

    private void EndConflict (PlanetState planet, long now)
    {
      planet.EndTime = now;
      wars.Tick(now);
    }
  }
}
