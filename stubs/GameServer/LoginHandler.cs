// Stand-in for the game server: account creation and login (CM_CREATE_ACC, CM_AUTH), then the push
// of the player's state in the order the client builds it: PlayerInfoPacket first (it creates the
// client's player), settings, galactic war, parts, inventory, ships, extra skills, allies, mails,
// achievements, then SM_GAME_STATE and SM_GAME_INITIALIZED.
using System;
using System.Linq;
using Mech.Auth;
using Mech.Model.Mailbox;
using Mech.Network;
using Mech.Network.Packets;
using Mech.StaticData;

namespace GameServer
{
  internal class LoginHandler
  {
    private const long DAY_MS = 24L * 60 * 60 * 1000;

    private readonly Server server;
    private readonly AccountStore accounts;
    private readonly StatePackets statePackets;
    private readonly StaticData staticData;

    internal LoginHandler (Server server, AccountStore accounts, StatePackets statePackets, StaticData staticData)
    {
      this.server = server;
      this.accounts = accounts;
      this.statePackets = statePackets;
      this.staticData = staticData;
    }

    /// <summary>
    /// Facebook and Kongregate sign-ins are never approved by the stand-in; game accounts log in
    /// with their identifier and password.
    /// </summary>
    internal void Auth (ClientSession session, CM_AUTH request, long now)
    {
      Account account = null;
      AuthResponse result;
      switch (request.authMethod)
      {
        case AuthenticationMethod.FACEBOOK:
          result = AuthResponse.FACEBOOK_AUTH_ERROR;
          break;
        case AuthenticationMethod.KONGREGATE:
          result = AuthResponse.KONGREGATE_AUTH_ERROR;
          break;
        default:
          account = accounts.Find(request.uniqueIdentifier);
          if (account == null)
          {
            result = AuthResponse.ACCOUNT_DOESNT_EXIST;
          }
          else if (account.Password != request.password)
          {
            result = AuthResponse.FAILED;
          }
          else
          {
            result = AuthResponse.SUCCESS;
          }
          break;
      }
      session.Send(new SM_AUTH_RESPONSE { authResponse = result });
      if (result == AuthResponse.SUCCESS)
      {
        LogIn(session, account, now);
      }
    }

    /// <summary>
    /// A new game account gets an identifier and a password from the server. The client sends no
    /// CM_AUTH after creating an account (it keeps the new profile and waits), so the new account
    /// is logged in on this connection at once.
    /// </summary>
    internal void CreateAccount (ClientSession session, CM_CREATE_ACC request, long now)
    {
      Account referrer = null;
      AccountCreationResult result;
      if (request.authMethod == AuthenticationMethod.FACEBOOK)
      {
        result = AccountCreationResult.FACEBOOK_AUTH_ERROR;
      }
      else if (request.authMethod == AuthenticationMethod.KONGREGATE)
      {
        result = AccountCreationResult.KONGREGATE_AUTH_ERROR;
      }
      else if (string.IsNullOrWhiteSpace(request.playerName))
      {
        result = AccountCreationResult.ERROR;
      }
      else if (!string.IsNullOrEmpty(request.referralsIdentifier) && (referrer = accounts.Find(request.referralsIdentifier)) == null)
      {
        result = AccountCreationResult.REF_NOT_EXIST;
      }
      else
      {
        result = AccountCreationResult.SUCCESS;
      }

      if (result != AccountCreationResult.SUCCESS)
      {
        session.Send(new SM_CREATE_ACC_RESPONSE { uniqueIdentifier = "", password = "", result = result });
        return;
      }

      Account account = accounts.Create(request.playerName.Trim(), now);
      session.Send(new SM_CREATE_ACC_RESPONSE
      {
        uniqueIdentifier = account.UniqueIdentifier,
        password = account.Password,
        result = result
      });
      if (referrer != null)
      {
        referrer.ReferralsCount++;
        ClientSession referrerSession = server.SessionOf(referrer);
        if (referrerSession != null)
        {
          referrerSession.Send(statePackets.PlayerInfo(referrer));
        }
        server.Achievements.Met<AcquireReferralAchievement>(referrer, now);
      }
      LogIn(session, account, now);
    }

    private void LogIn (ClientSession session, Account account, long now)
    {
      ClientSession otherSession = server.SessionOf(account);
      if (otherSession != null && otherSession != session)
      {
        otherSession.Account = null;
        otherSession.Close(ConnectionCloseReason.SOMEBODY_LOGGED_IN_ON_ACC);
      }
      session.Account = account;
      if (CountLogin(account, now))
      {
        SendDailyReward(account, now);
        GiveShipsDailyTokens(account, now);
      }
      PushState(session, account);
    }

    /// <summary>
    /// Logins on consecutive days count up; a missed day starts again at 1. True for the first
    /// login of a day.
    /// </summary>
    private static bool CountLogin (Account account, long now)
    {
      long today = now / DAY_MS;
      long lastLoginDay = account.LoginTime / DAY_MS;
      bool newDay = account.LoginTime == 0 || lastLoginDay != today;
      if (account.LoginTime == 0 || lastLoginDay < today - 1)
      {
        account.ConsecutiveLogins = 1;
      }
      else if (lastLoginDay == today - 1)
      {
        account.ConsecutiveLogins++;
      }
      account.LastLoginTime = account.LoginTime;
      account.LoginTime = now;
      return newDay;
    }

    /// <summary>
    /// The reward of the day (dailyRewardData: the entry for this many consecutive logins, or the
    /// last one below it) goes to the mailbox, where the player accepts it.
    /// </summary>
    private void SendDailyReward (Account account, long now)
    {
      DailyRewardTemplate reward = staticData.DailyRewardData.DailyRewardList.Values
        .Where(template => template.ConsecutiveLogins <= account.ConsecutiveLogins)
        .OrderBy(template => template.ConsecutiveLogins)
        .LastOrDefault();
      if (reward == null)
      {
        return;
      }
      MailState mail = new MailState
      {
        Oid = accounts.NextOid(),
        Type = MailType.DAILY_REWARD,
        Timestamp = now,
        Message = "Daily bonus, day " + account.ConsecutiveLogins
      };
      switch (reward.RewardType)
      {
        case RewardType.CREDITS: mail.Credits = reward.RewardAmmount; break;
        case RewardType.SMALL_TOKENS: mail.SmallTokens = reward.RewardAmmount; break;
        case RewardType.LARGE_TOKENS: mail.LargeTokens = reward.RewardAmmount; break;
        case RewardType.RARE_TOKENS: mail.RareTokens = reward.RewardAmmount; break;
        case RewardType.ULTRA_RARE_TOKENS: mail.UltraTokens = reward.RewardAmmount; break;
        case RewardType.FUEL: mail.Fuel = reward.RewardAmmount; break;
        case RewardType.DIAMONDS: mail.Diamonds = reward.RewardAmmount; break;
        default:
          // A mail carries no other kind of reward.
          Console.WriteLine("GameServer: daily reward " + reward.RewardType + " cannot be mailed");
          return;
      }
      account.Mails.Add(mail);
    }

    /// <summary>
    /// Each ship earns its level's small tokens of the day (smallTokensPerDay), to be collected
    /// from the main menu.
    /// </summary>
    private void GiveShipsDailyTokens (Account account, long now)
    {
      foreach (ShipState ship in account.Ships)
      {
        ship.SmallTokens += staticData.ShipData.ShipList[ShipRules.LevelInForce(ship.Lvl, ship.BuildEndTime, now)].SmallTokensPerDay;
      }
    }

    private void PushState (ClientSession session, Account account)
    {
      session.Send(statePackets.PlayerInfo(account));
      session.Send(statePackets.PlayerSettings(account));
      // Before the ships, so that a ship's current planet resolves.
      session.Send(server.GalacticWars.WarInfo(account));
      session.Send(statePackets.MechParts(account));
      session.Send(statePackets.Inventory(account));
      foreach (ShipState ship in account.Ships)
      {
        session.Send(statePackets.ShipInfo(ship));
      }
      foreach (ShipState ship in account.Ships)
      {
        session.Send(statePackets.ShipExtraSkills(ship));
      }
      session.Send(statePackets.Allies(account));
      foreach (MailState mail in account.Mails)
      {
        session.Send(statePackets.Mail(mail));
      }
      server.Achievements.SendCompleted(session, account);
      // The player is in no matching and no battle.
      session.Send(new SM_GAME_STATE { gameState = Mech.GameState.GameState.MAIN_MENU });
      session.Send(new SM_GAME_INITIALIZED());
    }
  }
}
