// Stand-in for the game server: achievements and the Facebook requests of the main menu. An
// achievement of a kind (its element in achievementData: referral_achievement, facebook_post_
// achievement, ...) is met when what it stands for happens, and completed if its requirements held
// (the achievement it needs completed, the ship level it needs): its rewards are paid and it is
// pushed (SM_COMPLETED_ACHIEVEMENT) to the player online, or told at the next login. Each rank the
// completions reach (AchievementRank) mails its credit reward. A Facebook connection is never
// approved.
using System;
using System.Collections.Generic;
using System.Linq;
using Mech.Model.Achievements;
using Mech.Model.Mailbox;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.Util;

namespace GameServer
{
  internal class AchievementsHandler
  {
    private readonly Server server;
    private readonly AccountStore accounts;
    private readonly StatePackets statePackets;
    private readonly StaticData staticData;
    private readonly ShipRules rules;

    internal AchievementsHandler (Server server, AccountStore accounts, StatePackets statePackets, StaticData staticData)
    {
      this.server = server;
      this.accounts = accounts;
      this.statePackets = statePackets;
      this.staticData = staticData;
      rules = new ShipRules(staticData);
    }

    /// <summary>
    /// Completes every achievement of kind T whose requirements the player met before this (so an
    /// achievement that needs another of the same kind waits for the next time), paying its
    /// rewards to the ship (default: the first).
    /// </summary>
    internal void Met<T> (Account account, long now, ShipState ship = null) where T : AchievementTemplate
    {
      ship = ship ?? account.Ships[0];
      int maxShipLvl = account.Ships.Max(s => ShipRules.LevelInForce(s.Lvl, s.BuildEndTime, now));
      List<T> met = staticData.AchievementData.Achievements.Values.OfType<T>()
        .Where(template => !IsCompleted(account, template.AchievementId)
          && (template.RequiredCompletedAchievementId == 0 || IsCompleted(account, template.RequiredCompletedAchievementId))
          && (template.RequiredShipLevel == 0 || maxShipLvl >= template.RequiredShipLevel))
        .OrderBy(template => template.AchievementId)
        .ToList();
      if (met.Count == 0)
      {
        return;
      }
      ClientSession session = server.SessionOf(account);
      AchievementRank rankBefore = Rank(account.Achievements.Count);
      foreach (T template in met)
      {
        account.Achievements.Add(new CompletedAchievement { achievementId = template.AchievementId, hasBeenNotified = session != null });
        foreach (AchievementReward reward in template.Rewards)
        {
          Pay(account, ship, reward, now);
        }
      }
      List<MailState> rankMails = new List<MailState>();
      for (AchievementRank rank = rankBefore + 1; rank <= Rank(account.Achievements.Count); rank++)
      {
        rankMails.Add(new MailState
        {
          Oid = accounts.NextOid(),
          Type = MailType.ACHIEVEMENT_RANK_REWARD,
          Timestamp = now,
          Message = "Rank reached: " + rank.EnumToString(),
          Credits = AchievementRankHelper.GetCreditReward(rank)
        });
      }
      account.Mails.AddRange(rankMails);
      if (session == null)
      {
        return;
      }
      // The mails before the player's info, on which the main menu counts its new mails.
      foreach (MailState mail in rankMails)
      {
        session.Send(statePackets.Mail(mail));
      }
      session.Send(statePackets.PlayerInfo(account));
      session.Send(statePackets.ShipUpdate(ship));
      foreach (GoldStorageState storage in ship.Storages)
      {
        session.Send(statePackets.GoldStorageUpdate(storage));
      }
      foreach (T template in met)
      {
        session.Send(new SM_COMPLETED_ACHIEVEMENT { achievementId = template.AchievementId });
      }
    }

    /// <summary>
    /// The login's list; those not yet told count as told from now on.
    /// </summary>
    internal void SendCompleted (ClientSession session, Account account)
    {
      session.Send(new SM_COMPLETED_ACHIEVEMENTS_INFO { completedAchievements = account.Achievements.ToArray() });
      foreach (CompletedAchievement achievement in account.Achievements)
      {
        achievement.hasBeenNotified = true;
      }
    }

    internal void ConnectToFacebook (ClientSession session)
    {
      session.Send(new SM_FACEBOOK_CONNECTION_RESPONSE { success = false, errorMsg = "Facebook sign-in is not available", facebookUserId = 0 });
    }

    /// <summary>
    /// A wall post the client published meets the Facebook post achievements.
    /// </summary>
    internal void ReportFacebookPost (Account account, CM_REPORT_FACEBOOK_POST request, long now)
    {
      Met<FacebookPostAchievement>(account, now, account.FindShip(request.selectedShipOid));
    }

    /// <summary>
    /// Only a completed achievement is bragged about, once.
    /// </summary>
    internal void Brag (Account account, CM_ACHIEVEMENT_FB_BRAG request)
    {
      CompletedAchievement achievement = account.Achievements.Find(a => a.achievementId == request.achievementId);
      if (achievement != null)
      {
        achievement.bragged = true;
      }
    }

    /// <summary>
    /// The rank of this many completions, as the client counts it: each rank's value is the number
    /// of completions it needs on top of the previous rank's.
    /// </summary>
    private static AchievementRank Rank (int completed)
    {
      AchievementRank reached = AchievementRank.CAPTAIN;
      int needed = 0;
      foreach (AchievementRank rank in Enum.GetValues(typeof(AchievementRank)))
      {
        needed += (int)rank;
        if (completed < needed)
        {
          break;
        }
        reached = rank;
      }
      return reached;
    }

    private static bool IsCompleted (Account account, int achievementId)
    {
      return account.Achievements.Exists(a => a.achievementId == achievementId);
    }

    private void Pay (Account account, ShipState ship, AchievementReward reward, long now)
    {
      switch (reward.RewardType)
      {
        case RewardType.CREDITS: rules.StoreGold(ship, reward.RewardAmount, now); break;
        case RewardType.DIAMONDS: account.Diamonds += reward.RewardAmount; break;
        case RewardType.SMALL_TOKENS: account.SmallTokens += reward.RewardAmount; break;
        case RewardType.LARGE_TOKENS: account.LargeTokens += reward.RewardAmount; break;
        case RewardType.RARE_TOKENS: account.RareTokens += reward.RewardAmount; break;
        case RewardType.ULTRA_RARE_TOKENS: account.UltraTokens += reward.RewardAmount; break;
        case RewardType.FUEL:
        case RewardType.FUEL_REFILL:
          int maxFuel = rules.MaxFuel(ship, now);
          ship.Fuel = reward.RewardType == RewardType.FUEL ? Math.Min(rules.Fuel(ship, now) + reward.RewardAmount, maxFuel) : maxFuel;
          ship.FuelTime = now;
          break;
        case RewardType.FACTION_POINTS: server.GalacticWars.AddMemberPoints(account, reward.RewardAmount); break;
        default:
          // HP and focus refills belong to a battle the stand-in does not keep.
          Console.WriteLine("GameServer: achievement reward " + reward.RewardType + " is not kept");
          break;
      }
    }
  }
}
