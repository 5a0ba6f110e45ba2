// Stand-in for the game server: allies. A player invites another by its account identifier (the
// user name the client shows); the invited player accepts or declines, the inviter may cancel. Both
// sides get the change of their lists (SM_ALLIES_ADD / SM_ALLIES_REM) when they are logged in.
// Also another player's details.
using System.Linq;
using Mech.Model.Allies;
using Mech.Model.Galaxy;
using Mech.Network.Packets;
using Mech.StaticData;
using Toolbox.Network.Packets;

namespace GameServer
{
  internal class AlliesHandler
  {
    private readonly Server server;
    private readonly AccountStore accounts;
    private readonly StatePackets statePackets;

    internal AlliesHandler (Server server, AccountStore accounts, StatePackets statePackets)
    {
      this.server = server;
      this.accounts = accounts;
      this.statePackets = statePackets;
    }

    /// <summary>
    /// Refused (ERROR) for an identifier no account has, the player's own, an ally, or a player
    /// already invited by or inviting this one.
    /// </summary>
    internal void Invite (ClientSession session, CM_ALLY_INVITE_REQUEST request)
    {
      Account account = session.Account;
      Account invited = accounts.Find(request.userName == null ? null : request.userName.Trim());
      if (invited == null || invited == account || account.Allies.Contains(invited)
          || account.SentInvitations.Contains(invited) || account.ReceivedInvitations.Contains(invited))
      {
        session.Send(new SM_ALLY_INVITE_RESPONSE { response = AllyInviteResponse.ERROR });
        return;
      }
      account.SentInvitations.Add(invited);
      invited.ReceivedInvitations.Add(account);
      session.Send(new SM_ALLY_INVITE_RESPONSE { response = AllyInviteResponse.SUCCESS });
      session.Send(new SM_ALLIES_ADD { type = AlliesType.SENT_INVITATION, ally = statePackets.AllyInfo(invited) });
      SendTo(invited, new SM_ALLIES_ADD { type = AlliesType.RECEIVED_INVITATION, ally = statePackets.AllyInfo(account) });
    }

    /// <summary>
    /// The invitation goes on both sides; accepted, the two become allies. An invitation the
    /// player did not receive is ignored.
    /// </summary>
    internal void Respond (ClientSession session, CM_ALLY_INVITE_RESPONSE request, long now)
    {
      Account account = session.Account;
      Account inviter = account.ReceivedInvitations.Find(other => other.PlayerOid == request.requestorOid);
      if (inviter == null)
      {
        return;
      }
      account.ReceivedInvitations.Remove(inviter);
      inviter.SentInvitations.Remove(account);
      session.Send(new SM_ALLIES_REM { type = AlliesType.RECEIVED_INVITATION, playerOid = inviter.PlayerOid });
      SendTo(inviter, new SM_ALLIES_REM { type = AlliesType.SENT_INVITATION, playerOid = account.PlayerOid });
      if (request.accept)
      {
        account.Allies.Add(inviter);
        inviter.Allies.Add(account);
        session.Send(new SM_ALLIES_ADD { type = AlliesType.ALLIED, ally = statePackets.AllyInfo(inviter) });
        SendTo(inviter, new SM_ALLIES_ADD { type = AlliesType.ALLIED, ally = statePackets.AllyInfo(account) });
        server.Achievements.Met<AcquireAllyAchievement>(account, now);
        server.Achievements.Met<AcquireAllyAchievement>(inviter, now);
      }
    }

    /// <summary>
    /// Withdraws an invitation the player sent; any other is ignored.
    /// </summary>
    internal void Cancel (ClientSession session, CM_ALLY_INVITE_CANCEL request)
    {
      Account account = session.Account;
      Account invited = account.SentInvitations.Find(other => other.PlayerOid == request.requestedOid);
      if (invited == null)
      {
        return;
      }
      account.SentInvitations.Remove(invited);
      invited.ReceivedInvitations.Remove(account);
      session.Send(new SM_ALLIES_REM { type = AlliesType.SENT_INVITATION, playerOid = invited.PlayerOid });
      SendTo(invited, new SM_ALLIES_REM { type = AlliesType.RECEIVED_INVITATION, playerOid = account.PlayerOid });
    }

    /// <summary>
    /// The player's name, last login, galactic war side and mechs, ship by ship; no reply for an
    /// unknown player.
    /// </summary>
    internal void Details (ClientSession session, CM_DETAILED_OTHER_PLAYER_INFO request)
    {
      Account other = accounts.FindByOid(request.playerOid);
      if (other == null)
      {
        return;
      }
      GalacticWarState war = server.GalacticWars.War;
      Faction side = war.SideOf(other);
      session.Send(new SM_DETAILED_OTHER_PLAYER_INFO
      {
        playerName = other.PlayerName,
        lastOnlineTime = other.LoginTime,
        playerOid = other.PlayerOid,
        galacticWarOid = side == Faction.NONE ? 0 : war.Oid,
        gwFaction = side,
        mechs = other.Ships.SelectMany(ship => ship.Mechs.Select(mech => statePackets.FullMech(ship, mech))).ToArray()
      });
    }

    /// <summary>
    /// A player who is not logged in gets the change with its lists at the next login.
    /// </summary>
    private void SendTo (Account account, Packet packet)
    {
      ClientSession session = server.SessionOf(account);
      if (session != null)
      {
        session.Send(packet);
      }
    }
  }
}
