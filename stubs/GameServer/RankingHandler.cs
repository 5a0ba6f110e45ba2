// Stand-in for the game server: the leaderboard. Players are ranked by the faction points they won
// in the running galactic war (on one planet, or on all of them), most first; the filter keeps the
// war's members, one side's members, or the player and his allies.
using System.Collections.Generic;
using System.Linq;
using Mech.Model.Galaxy;
using Mech.Network.Packets;

namespace GameServer
{
  internal class RankingHandler
  {
    private readonly Server server;

    internal RankingHandler (Server server)
    {
      this.server = server;
    }

    /// <summary>
    /// Exactly one SM_RANKING per request (the client matches them by order). The player's own
    /// ranking is -1 when he is not on the board.
    /// </summary>
    internal void Ranking (ClientSession session, CM_REQUEST_RANKING request)
    {
      Account account = session.Account;
      GalacticWarState war = server.GalacticWars.War;
      PlanetState planet;
      war.Planets.TryGetValue(request.planetId, out planet);
      IEnumerable<Account> players;
      switch (request.filter)
      {
        case RankingFilter.ALLIES:
          players = new[] { account }.Concat(account.Allies);
          break;
        case RankingFilter.FACTION_A:
        case RankingFilter.FACTION_B:
          Faction side = request.filter == RankingFilter.FACTION_A ? Faction.FACTION_A : Faction.FACTION_B;
          players = war.Members.Values.Where(member => member.Side == side).Select(member => member.Account);
          break;
        default:
          players = war.Members.Values.Select(member => member.Account);
          break;
      }
      if (planet != null && request.filter != RankingFilter.ALLIES)
      {
        players = players.Where(player => planet.PlayerPoints.ContainsKey(player.PlayerOid));
      }

      List<RankingInfo> ranking = GalacticWarState.RankOrder(players
        .Select(player => new RankingInfo
        {
          playerOid = player.PlayerOid,
          playerName = player.PlayerName,
          winstreak = player.WinStreak,
          points = Points(war, planet, player),
          side = war.SideOf(player)
        }), info => info.points, info => info.playerName)
        .ToList();
      for (int i = 0; i < ranking.Count; i++)
      {
        ranking[i].ranking = i + 1;
      }
      RankingInfo yours = ranking.Find(info => info.playerOid == account.PlayerOid) ?? new RankingInfo
      {
        playerOid = account.PlayerOid,
        playerName = account.PlayerName,
        winstreak = account.WinStreak,
        ranking = -1,
        points = Points(war, planet, account),
        side = war.SideOf(account)
      };
      session.Send(new SM_RANKING { planetId = request.planetId, yourRanking = yours, ranking = ranking.ToArray() });
    }

    private static int Points (GalacticWarState war, PlanetState planet, Account player)
    {
      int points;
      GalacticWarState.Member member;
      if (planet != null)
      {
        planet.PlayerPoints.TryGetValue(player.PlayerOid, out points);
      }
      else
      {
        points = war.Members.TryGetValue(player.PlayerOid, out member) ? member.Points : 0;
      }
      return points;
    }
  }
}
