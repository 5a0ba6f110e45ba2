// Stand-in for the game server: the galactic war. Joining it (alone or beside an ally), landing on
// a planet, the bulletin board, and the ends of each planet's conflict and of the whole war, with
// their result pushes and reward mails. A planet's conflict lasts Server.PlanetWarMillis and the
// war Server.GalacticWarMillis; when the war ends a new one starts, which players join again.
using System.Collections.Generic;
using System.Linq;
using Mech.Battle;
using Mech.Config;
using Mech.Model.Galaxy;
using Mech.Model.Galaxy.Bulletin;
using Mech.Model.Mailbox;
using Mech.Network.Packets;
using Mech.StaticData;

namespace GameServer
{
  internal class GalacticWarHandler
  {
    private const long HOUR_MS = 60L * 60 * 1000;
    private const int MAX_POST_LENGTH = 140;

    // Reward mails by rank: 1st, 2nd-3rd, 4th-10th, 11th and below (as REWARD_*_1/_2_3/_4_10/_11).
    private static readonly int[] PLANET_WIN_CREDITS = { 1000, 600, 300, 100 };
    private static readonly int[] WAR_WIN_DIAMONDS = { 30, 20, 10, 5 };
    private static readonly int[] WAR_LOSE_DIAMONDS = { 10, 6, 3, 1 };

    private readonly Server server;
    private readonly AccountStore accounts;
    private readonly StatePackets statePackets;
    private readonly StaticData staticData;
    private readonly ClientConfigValues clientConfig;

    internal GalacticWarState War;

    internal GalacticWarHandler (Server server, AccountStore accounts, StatePackets statePackets, StaticData staticData, ClientConfigValues clientConfig, long now)
    {
      this.server = server;
      this.accounts = accounts;
      this.statePackets = statePackets;
      this.staticData = staticData;
      this.clientConfig = clientConfig;
      StartWar(now);
    }

    /// <summary>
    /// The war as the player sees it: no war (side NONE, no planets) until he joins.
    /// </summary>
    internal SM_GALACTIC_WAR_INFO WarInfo (Account account)
    {
      Faction side = War.SideOf(account);
      if (side == Faction.NONE)
      {
        return statePackets.NoGalacticWar();
      }
      return new SM_GALACTIC_WAR_INFO
      {
        galacticWarOid = War.Oid,
        startTime = War.StartTime,
        endTime = War.EndTime,
        side = side,
        // There is one war, so there is no other war to switch to.
        joinPenaltyEndTime = 0,
        planets = War.Planets.Values.Select(planet => new PlanetInfoPacket
        {
          planetId = planet.PlanetId,
          templateId = planet.TemplateId,
          hq = planet.Hq,
          planetStatus = planet.Status,
          ownedBy = planet.OwnedBy,
          startTime = planet.StartTime,
          endTime = planet.EndTime,
          factionAPoints = planet.FactionAPoints,
          factionBPoints = planet.FactionBPoints,
          connectedPlanetIds = planet.ConnectedPlanetIds.ToArray(),
          planetXPos = planet.X,
          planetYPos = planet.Y
        }).ToArray()
      };
    }

    /// <summary>
    /// A new member goes to the side with fewer players (A on a tie); a member is sent the war
    /// again.
    /// </summary>
    internal void Join (Account account)
    {
      if (War.SideOf(account) == Faction.NONE)
      {
        int sideA = War.Members.Values.Count(member => member.Side == Faction.FACTION_A);
        AddMember(account, sideA <= War.Members.Count - sideA ? Faction.FACTION_A : Faction.FACTION_B);
      }
      Send(account, WarInfo(account));
    }

    /// <summary>
    /// Joins the war on the side of the ally named, who must be in it; refused for a player who is
    /// in the war already.
    /// </summary>
    internal void JoinAlly (Account account, CM_JOIN_ALLY_GALACTIC_WAR request)
    {
      bool joined = War.SideOf(account) == Faction.NONE && War.Members.ContainsKey(request.playerOid)
        && account.Allies.Any(ally => ally.PlayerOid == request.playerOid);
      if (joined)
      {
        AddMember(account, War.Members[request.playerOid].Side);
      }
      Send(account, new SM_JOIN_ALLY_GALACTIC_WAR { result = joined ? AllyJoinGalacticWarResult.OK : AllyJoinGalacticWarResult.ERROR });
      if (joined)
      {
        Send(account, WarInfo(account));
      }
    }

    /// <summary>
    /// A member's ship lands on a planet in conflict (planet 0: leaves its planet). The client
    /// waits for a battle response after a landing: a landing is an encounter that finds nothing
    /// here (TREASURE with no treasure result); a refused landing is an ERROR.
    /// </summary>
    internal void LandOnPlanet (Account account, CM_LAND_ON_PLANET request)
    {
      ShipState ship = account.FindShip(request.shipOid);
      PlanetState planet;
      War.Planets.TryGetValue(request.planetId, out planet);
      bool landed = ship != null && War.SideOf(account) != Faction.NONE
        && (request.planetId == 0 || (planet != null && planet.Status == GalacticPlanetsStatus.IN_CONFLICT));
      if (landed)
      {
        ship.CurrentPlanetId = request.planetId;
      }
      if (ship != null)
      {
        Send(account, statePackets.ShipUpdate(ship));
      }
      Send(account, new SM_REQUEST_BATTLE_RESPONSE
      {
        response = landed ? BattleResponse.SUCCESS : BattleResponse.ERROR,
        battleType = BattleType.TREASURE
      });
    }

    /// <summary>
    /// Points a member won for his side on a planet in conflict (by a battle there).
    /// </summary>
    internal void AddFactionPoints (Account account, int planetId, int points)
    {
      GalacticWarState.Member member;
      PlanetState planet;
      if (!War.Members.TryGetValue(account.PlayerOid, out member) || !War.Planets.TryGetValue(planetId, out planet)
        || planet.Status != GalacticPlanetsStatus.IN_CONFLICT)
      {
        return;
      }
      if (member.Side == Faction.FACTION_A)
      {
        planet.FactionAPoints += points;
      }
      else
      {
        planet.FactionBPoints += points;
      }
      int playerPoints;
      planet.PlayerPoints.TryGetValue(account.PlayerOid, out playerPoints);
      planet.PlayerPoints[account.PlayerOid] = playerPoints + points;
      member.Points += points;
      UpdateRanks();
      SendToMembers(PlanetUpdate(planet));
    }

    /// <summary>
    /// Points a member won for his side on no planet (an achievement's reward): they count for his
    /// rank in the war only.
    /// </summary>
    internal void AddMemberPoints (Account account, int points)
    {
      GalacticWarState.Member member;
      if (War.Members.TryGetValue(account.PlayerOid, out member))
      {
        member.Points += points;
        UpdateRanks();
      }
    }

    #region Bulletin board

    /// <summary>
    /// The posts of the player's side, and his own post (an empty player name when he has none).
    /// </summary>
    internal void BulletinBoard (Account account)
    {
      Faction side = War.SideOf(account);
      List<GalacticWarState.BulletinPost> posts = War.Posts.Where(post => side != Faction.NONE && War.SideOf(post.Account) == side).ToList();
      GalacticWarState.BulletinPost own = posts.Find(post => post.Account == account);
      Send(account, new SM_BULLETIN_BOARD
      {
        changesCount = War.BulletinChanges,
        messagesCount = posts.Count,
        messages = posts.Select(Message).ToArray(),
        playerMsg = own != null ? Message(own) : new BulletinMessagePacket { playerName = "", msg = "" }
      });
    }

    internal void BulletinBoardChanges (Account account)
    {
      Faction side = War.SideOf(account);
      Send(account, new SM_BULLETIN_BOARD_CHANGES
      {
        changesCount = War.BulletinChanges,
        allMessagesCount = War.Posts.Count(post => side != Faction.NONE && War.SideOf(post.Account) == side)
      });
    }

    /// <summary>
    /// A member posts one message at a time, not empty and at most MAX_POST_LENGTH long, for a
    /// planet in conflict.
    /// </summary>
    internal void BulletinPost (Account account, CM_BULLETIN_POST request, long now)
    {
      PlanetState planet;
      string text = (request.text ?? "").Trim();
      bool posted = War.SideOf(account) != Faction.NONE && text.Length > 0 && text.Length <= MAX_POST_LENGTH
        && War.Planets.TryGetValue(request.planetId, out planet) && planet.Status == GalacticPlanetsStatus.IN_CONFLICT
        && !War.Posts.Any(post => post.Account == account);
      if (posted)
      {
        War.Posts.Add(new GalacticWarState.BulletinPost
        {
          MsgId = ++War.LastMsgId,
          Account = account,
          PlanetId = request.planetId,
          Text = text,
          Time = now
        });
        War.BulletinChanges++;
      }
      Send(account, new SM_BULETIN_POST_RESPONSE { response = posted ? BulletinResponse.OK : BulletinResponse.ERROR });
    }

    /// <summary>
    /// Only the player's own post can be removed.
    /// </summary>
    internal void BulletinRemovePost (Account account, CM_BULLETIN_REMOVE_POST request)
    {
      int removed = War.Posts.RemoveAll(post => post.MsgId == request.messageId && post.Account == account);
      if (removed > 0)
      {
        War.BulletinChanges++;
      }
      Send(account, new SM_BULLETIN_REMOVE_POST_RESPONSE { response = removed > 0 ? BulletinResponse.OK : BulletinResponse.ERROR });
    }

    private BulletinMessagePacket Message (GalacticWarState.BulletinPost post)
    {
      return new BulletinMessagePacket
      {
        msgId = post.MsgId,
        playerOid = post.Account.PlayerOid,
        playerName = post.Account.PlayerName,
        playerRank = post.Account.Rank,
        planetId = post.PlanetId,
        msg = post.Text,
        type = BulletinMessageType.MESSAGE,
        timeStamp = post.Time
      };
    }

    #endregion

    #region Ends of conflicts and of the war

    /// <summary>
    /// Ends the war, or the conflicts and protections whose time is up, and starts the conflicts
    /// on the planets that now border the other side.
    /// </summary>
    internal void Tick (long now)
    {
      if (now >= War.EndTime)
      {
        EndWar(now);
        return;
      }
      foreach (PlanetState planet in War.Planets.Values)
      {
        if (planet.EndTime > 0 && planet.EndTime <= now)
        {
          if (planet.Status == GalacticPlanetsStatus.IN_CONFLICT)
          {
            EndConflict(planet, now);
          }
          else
          {
            // The protection after a conflict is over.
            planet.EndTime = 0;
            SendToMembers(PlanetUpdate(planet));
          }
        }
      }
      StartConflicts(now);
    }

    /// <summary>
    /// The attackers take the planet when they reached the points to conquer it and have more than
    /// the owners; otherwise the owners keep it. A side that reached the points neutralizes the
    /// planet: it is out of conflict for the protection time; else the next conflict starts at once.
    /// The planet is sent to every member after the result; the players who won points there get a
    /// mail (rewards for the winners by their rank on the planet). The result goes to the members who
    /// won points there or whose ship is on it.
    /// </summary>
    private void EndConflict (PlanetState planet, long now)
    {
      Faction owner = planet.OwnedBy;
      Faction attacker = owner.GetOther();
      int required = clientConfig.GetInt(planet.Hq ? ClientConfigKey.PLANET_POINTS_TO_CONQUER_HQ : ClientConfigKey.PLANET_POINTS_TO_CONQUER);
      Faction victor = planet.PointsOf(attacker) >= required && planet.PointsOf(attacker) > planet.PointsOf(owner) ? attacker : owner;
      bool neutralized = planet.PointsOf(victor) >= required;
      string planetName = staticData.PlanetData.PlanetList[planet.TemplateId].Name;

      foreach (GalacticWarState.Member member in War.Members.Values)
      {
        int rank = GalacticWarState.PlanetRank(planet, member.Account.PlayerOid);
        if (rank != -1 || member.Account.Ships.Any(ship => ship.CurrentPlanetId == planet.PlanetId))
        {
          Send(member.Account, new SM_WAR_OVER_PLANET_FINISHED { planetId = planet.PlanetId, neutralized = neutralized, victoriousSide = victor, rank = rank });
        }
        if (rank != -1)
        {
          bool won = member.Side == victor;
          SendMail(member.Account, won ? MailType.GW_PLANET_VICTORY : MailType.GW_PLANET_LOSE, planetName + "\t" + rank, now,
            won ? PLANET_WIN_CREDITS[Tier(rank)] : 0, 0);
          server.Achievements.Met<EndPlanetWarAchievement>(member.Account, now);
        }
      }

      planet.OwnedBy = victor;
      planet.FactionAPoints = 0;
      planet.FactionBPoints = 0;
      planet.PlayerPoints.Clear();
      if (neutralized)
      {
        int hours = clientConfig.GetInt(victor == owner ? ClientConfigKey.DEFENDED_PLANET_NEUTRALIZATION_TIME_HOURS : ClientConfigKey.CONQUERED_PLANET_NEUTRALIZATION_TIME_HOURS);
        planet.Status = GalacticPlanetsStatus.NOT_IN_CONFLICT;
        planet.StartTime = now;
        planet.EndTime = now + hours * HOUR_MS;
      }
      else
      {
        planet.Status = GalacticPlanetsStatus.NOT_IN_CONFLICT;
        planet.EndTime = 0;
      }
      SendToMembers(PlanetUpdate(planet));
    }

    /// <summary>
    /// The side holding more planets wins (NONE: a draw). Each member is told his rank in the war
    /// and mailed his reward; then a new war starts, and the members are out of war and off their
    /// planets.
    /// </summary>
    private void EndWar (long now)
    {
      int planetsA = War.Planets.Values.Count(planet => planet.OwnedBy == Faction.FACTION_A);
      int planetsB = War.Planets.Count - planetsA;
      Faction victor = planetsA > planetsB ? Faction.FACTION_A : planetsB > planetsA ? Faction.FACTION_B : Faction.NONE;
      List<GalacticWarState.Member> members = War.Members.Values.ToList();
      Dictionary<Account, int> ranks = War.WarRanks();
      StartWar(now);

      foreach (GalacticWarState.Member member in members)
      {
        int rank = ranks[member.Account];
        Send(member.Account, new SM_GALAXY_WAR_FINISHED { victoriousSide = victor, ranking = rank });
        MailType type = victor == Faction.NONE ? MailType.GW_TIE : member.Side == victor ? MailType.GW_VICTORY : MailType.GW_LOOSE;
        int[] diamonds = type == MailType.GW_VICTORY ? WAR_WIN_DIAMONDS : WAR_LOSE_DIAMONDS;
        SendMail(member.Account, type, rank.ToString(), now, 0, diamonds[Tier(rank)]);
        server.Achievements.Met<EndGalacticWarAchievement>(member.Account, now);
        Send(member.Account, WarInfo(member.Account));
        foreach (ShipState ship in member.Account.Ships.Where(ship => ship.CurrentPlanetId != 0))
        {
          ship.CurrentPlanetId = 0;
          Send(member.Account, statePackets.ShipUpdate(ship));
        }
      }
    }

    private void StartWar (long now)
    {
      War = new GalacticWarState(accounts.NextOid(), now, server.GalacticWarMillis, staticData);
      UpdateRanks();
      StartConflicts(now);
    }

    /// <summary>
    /// Each player's rank in the war (-1 out of it), sent to those whose rank has changed.
    /// </summary>
    private void UpdateRanks ()
    {
      Dictionary<Account, int> ranks = War.WarRanks();
      foreach (Account account in accounts.All)
      {
        int rank;
        if (!ranks.TryGetValue(account, out rank))
        {
          rank = -1;
        }
        if (rank != account.Rank)
        {
          account.Rank = rank;
          Send(account, statePackets.PlayerInfo(account));
        }
      }
    }

    /// <summary>
    /// A planet out of conflict and not protected is fought over once it borders the other side.
    /// </summary>
    private void StartConflicts (long now)
    {
      foreach (PlanetState planet in War.Planets.Values)
      {
        if (planet.Status == GalacticPlanetsStatus.NOT_IN_CONFLICT && planet.EndTime == 0 && War.IsFrontline(planet))
        {
          planet.Status = GalacticPlanetsStatus.IN_CONFLICT;
          planet.StartTime = now;
          planet.EndTime = now + server.PlanetWarMillis;
          SendToMembers(PlanetUpdate(planet));
        }
      }
    }

    private static int Tier (int rank)
    {
      return rank <= 1 ? 0 : rank <= 3 ? 1 : rank <= 10 ? 2 : 3;
    }

    private void SendMail (Account account, MailType type, string message, long now, int credits, int diamonds)
    {
      MailState mail = new MailState
      {
        Oid = accounts.NextOid(),
        Type = type,
        Timestamp = now,
        Message = message,
        Credits = credits,
        Diamonds = diamonds
      };
      account.Mails.Add(mail);
      Send(account, statePackets.Mail(mail));
    }

    #endregion

    private PlanetUpdatePacket PlanetUpdate (PlanetState planet)
    {
      return new PlanetUpdatePacket
      {
        planetId = planet.PlanetId,
        planetStatus = planet.Status,
        ownedBy = planet.OwnedBy,
        startTime = planet.StartTime,
        endTime = planet.EndTime,
        factionAPoints = planet.FactionAPoints,
        factionBPoints = planet.FactionBPoints
      };
    }

    private void AddMember (Account account, Faction side)
    {
      War.Members[account.PlayerOid] = new GalacticWarState.Member { Account = account, Side = side };
      UpdateRanks();
    }

    private void SendToMembers (Toolbox.Network.Packets.Packet packet)
    {
      foreach (GalacticWarState.Member member in War.Members.Values)
      {
        Send(member.Account, packet);
      }
    }

    private void Send (Account account, Toolbox.Network.Packets.Packet packet)
    {
      ClientSession session = server.SessionOf(account);
      if (session != null)
      {
        session.Send(packet);
      }
    }
  }
}
