// Stand-in for the game server: the one running galactic war. Its planets are the static data's
// planets (planetData), laid out left to right on the client's 250 x 100 map, each linked to the
// next two; the first half belongs to side A, the rest to side B, with a headquarters at each end.
// It keeps the players who joined, their side and points, and the war's bulletin board.
using System;
using System.Collections.Generic;
using System.Linq;
using Mech.Model.Galaxy;
using Mech.StaticData;

namespace GameServer
{
  internal class GalacticWarState
  {
    internal class Member
    {
      internal Account Account;
      internal Faction Side;
      // Faction points won in this war, on every planet.
      internal int Points;
    }

    internal class BulletinPost
    {
      internal int MsgId;
      internal Account Account;
      internal int PlanetId;
      internal string Text;
      internal long Time;
    }

    private const float MAP_WIDTH = 250;
    private const float MAP_MARGIN = 25;
    private const float MAP_ROW_A = 35;
    private const float MAP_ROW_B = 65;

    internal readonly long Oid;
    internal readonly long StartTime;
    internal long EndTime;
    internal readonly SortedDictionary<int, PlanetState> Planets = new SortedDictionary<int, PlanetState>();
    // Player oid to member, in the order they joined.
    internal readonly Dictionary<long, Member> Members = new Dictionary<long, Member>();

    internal readonly List<BulletinPost> Posts = new List<BulletinPost>();
    // Counts every post and removal, so that a client can tell that the board changed.
    internal int BulletinChanges;
    internal int LastMsgId;

    internal GalacticWarState (long oid, long now, long duration, StaticData staticData)
    {
      Oid = oid;
      StartTime = now;
      EndTime = now + duration;
      List<PlanetTemplate> templates = staticData.PlanetData.PlanetList.Values.OrderBy(template => template.TemplateId).ToList();
      for (int i = 0; i < templates.Count; i++)
      {
        PlanetState planet = new PlanetState
        {
          PlanetId = templates[i].TemplateId,
          TemplateId = templates[i].TemplateId,
          Hq = i == 0 || i == templates.Count - 1,
          Status = GalacticPlanetsStatus.NOT_IN_CONFLICT,
          OwnedBy = i < (templates.Count + 1) / 2 ? Faction.FACTION_A : Faction.FACTION_B,
          X = MAP_MARGIN + (templates.Count < 2 ? 0 : i * (MAP_WIDTH - 2 * MAP_MARGIN) / (templates.Count - 1)),
          Y = i % 2 == 0 ? MAP_ROW_A : MAP_ROW_B
        };
        for (int j = i - 2; j <= i + 2; j++)
        {
          if (j != i && j >= 0 && j < templates.Count)
          {
            planet.ConnectedPlanetIds.Add(templates[j].TemplateId);
          }
        }
        Planets[planet.PlanetId] = planet;
      }
    }

    /// <summary>
    /// The player's side, NONE when he has not joined this war.
    /// </summary>
    internal Faction SideOf (Account account)
    {
      Member member;
      return Members.TryGetValue(account.PlayerOid, out member) ? member.Side : Faction.NONE;
    }

    /// <summary>
    /// A planet is fought over when it borders a planet of the other side, unless it is protected
    /// after its last conflict (out of conflict until its end time).
    /// </summary>
    internal bool IsFrontline (PlanetState planet)
    {
      return planet.ConnectedPlanetIds.Any(id => Planets[id].OwnedBy != planet.OwnedBy);
    }

    /// <summary>
    /// Each member's rank in the war by the points he won, as the leaderboard numbers it.
    /// </summary>
    internal Dictionary<Account, int> WarRanks ()
    {
      return RankOrder(Members.Values, member => member.Points, member => member.Account.PlayerName)
        .Select((member, index) => new { member.Account, Rank = index + 1 })
        .ToDictionary(entry => entry.Account, entry => entry.Rank);
    }

    /// <summary>
    /// The order of every ranking in the war: most points first, equal points by name.
    /// </summary>
    internal static IOrderedEnumerable<T> RankOrder<T> (IEnumerable<T> players, Func<T, int> points, Func<T, string> name)
    {
      return players.OrderByDescending(points).ThenBy(name);
    }

    /// <summary>
    /// The player's rank on the planet by the points he won there in this conflict; -1 when he won
    /// none.
    /// </summary>
    internal static int PlanetRank (PlanetState planet, long playerOid)
    {
      int own;
      if (!planet.PlayerPoints.TryGetValue(playerOid, out own) || own <= 0)
      {
        return -1;
      }
      return 1 + planet.PlayerPoints.Values.Count(other => other > own);
    }
  }
}
