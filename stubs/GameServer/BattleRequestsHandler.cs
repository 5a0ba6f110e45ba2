// Stand-in for the game server: battles. A battle request on a planet (CM_REQUEST_BATTLE) is
// answered with the kind of battle drawn for it (a treasure or the minigame now and then, else a
// skirmish or a base assault), a friendly or ally battle (CM_REQUEST_FRIENDLY_BATTLE) and a
// revenge (CM_REQUEST_REVENGE_BATTLE) with a chosen opponent. Then matching against the other
// accounts (RequestMatchPacket, a shuffle costs gold), engaging (CM_REQUEST_PVP_BATTLE, or an NPC
// battle against the static NPC mech), the fights turn by turn (MechFight), the accuracy reports,
// the result with its rewards, and withdrawing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mech.Battle;
using Mech.Battle.Pvp;
using Mech.Battle.Pvp.Matching;
using Mech.Config;
using Mech.Model.Mailbox;
using Mech.Model.MechParts;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.Stats.Container;

namespace GameServer
{
  internal class BattleRequestsHandler
  {
    // Of 100 battle requests on a planet: treasures, minigames, base assaults; the rest are skirmishes.
    private const int TREASURE_CHANCE = 10;
    private const int MINIGAME_CHANCE = 10;
    private const int BASE_ASSAULT_CHANCE = 20;
    private const int TREASURE_CREDITS_PER_SHIP_LVL = 150;
    private const int MINIGAME_SCORE_PER_CREDIT = 2;
    // A won battle takes this share of the gold the opponent keeps, and earns faction points per
    // opponent mech.
    private const int LOOT_PERCENT = 10;
    private const int FACTION_POINTS_PER_MECH = 10;
    private const int RANKING_POINTS_WIN = 10;
    private const int RANKING_POINTS_LOSS = 5;

    private readonly Server server;
    private readonly AccountStore accounts;
    private readonly StatePackets statePackets;
    private readonly StaticData staticData;
    private readonly ClientConfigValues clientConfig;
    private readonly ShipRules shipRules;
    private readonly MechPartFactory partFactory = new MechPartFactory();

    /// <summary>
    /// Draws the kinds of battles and the fights' hits.
    /// </summary>
    internal Random Random = new Random();

    internal BattleRequestsHandler (Server server, AccountStore accounts, StatePackets statePackets, StaticDataLoader staticDataLoader, ClientConfigValues clientConfig)
    {
      this.server = server;
      this.accounts = accounts;
      this.statePackets = statePackets;
      this.clientConfig = clientConfig;
      staticData = staticDataLoader.DATA;
      shipRules = new ShipRules(staticData);
      // The game's injector hands the part factory its static data the same way.
      typeof(MechPartFactory).GetField("staticDataLoader", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(partFactory, staticDataLoader);
    }

    internal void RequestBattle (ClientSession session, CM_REQUEST_BATTLE request, long now)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      if (ship == null || ship.CurrentPlanetId == 0 || account.Battle != null && account.Battle.Engaged || !PayFuel(session, ship, now))
      {
        session.Send(new SM_REQUEST_BATTLE_RESPONSE { response = BattleResponse.ERROR });
        return;
      }
      int roll = Random.Next(100);
      BattleType type = roll < TREASURE_CHANCE ? BattleType.TREASURE
        : roll < TREASURE_CHANCE + MINIGAME_CHANCE ? BattleType.MINIGAME
        : roll < TREASURE_CHANCE + MINIGAME_CHANCE + BASE_ASSAULT_CHANCE ? BattleType.BASE_ASSAULT
        : BattleType.SKIRMISH;
      account.Battle = type == BattleType.TREASURE ? null : new BattleSession { Type = type, ShipOid = ship.Oid };
      session.Send(new SM_REQUEST_BATTLE_RESPONSE { response = BattleResponse.SUCCESS, battleType = type });
      if (type == BattleType.TREASURE)
      {
        int credits = shipRules.StoreGold(ship, TREASURE_CREDITS_PER_SHIP_LVL * ShipRules.LevelInForce(ship.Lvl, ship.BuildEndTime, now), now);
        SendGold(session, ship);
        session.Send(new SM_TREASURE_RESULT { reward = new RewardInfo { rewardType = RewardType.CREDITS, rewardAmount = credits, targetShipOid = ship.Oid } });
      }
    }

    /// <summary>
    /// A free battle against the player of that oid, who must hold a mech; no fuel is paid.
    /// </summary>
    internal void RequestFriendlyBattle (ClientSession session, CM_REQUEST_FRIENDLY_BATTLE request)
    {
      Account account = session.Account;
      Account opponent = accounts.All.FirstOrDefault(other => other.PlayerOid == request.enemyPlayerOid);
      BattleType type = request.allyCompetition ? BattleType.ALLY_COMPETITION_PVP : BattleType.FRIENDLY_PVP;
      if (account.FindShip(request.shipOid) == null || opponent == null || opponent == account || !HasMech(opponent)
        || account.Battle != null && account.Battle.Engaged)
      {
        session.Send(new SM_REQUEST_BATTLE_RESPONSE { response = BattleResponse.ERROR, battleType = type });
        return;
      }
      account.Battle = new BattleSession { Type = type, ShipOid = request.shipOid, Opponent = opponent };
      session.Send(new SM_REQUEST_BATTLE_RESPONSE { response = BattleResponse.SUCCESS, battleType = type });
    }

    /// <summary>
    /// A revenge on the sender of a base-assault mail, for the fuel of a battle, from a planet.
    /// </summary>
    internal void RequestRevengeBattle (ClientSession session, CM_REQUEST_REVENGE_BATTLE request, long now)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      MailState mail = account.Mails.Find(candidate => candidate.Oid == request.mailOid && candidate.Type == MailType.BASE_ASSAULTED);
      Account opponent = mail == null ? null : accounts.All.FirstOrDefault(other => other.PlayerName == mail.Sender && other != account);
      if (ship == null || ship.CurrentPlanetId == 0 || opponent == null || !HasMech(opponent) || account.Battle != null && account.Battle.Engaged
        || !PayFuel(session, ship, now))
      {
        session.Send(new SM_REQUEST_BATTLE_RESPONSE { response = BattleResponse.ERROR, battleType = BattleType.BASE_ASSAULT_REVENGE });
        return;
      }
      account.Battle = new BattleSession { Type = BattleType.BASE_ASSAULT_REVENGE, ShipOid = ship.Oid, Opponent = opponent, RevengeMailOid = mail.Oid };
      session.Send(new SM_REQUEST_BATTLE_RESPONSE { response = BattleResponse.SUCCESS, battleType = BattleType.BASE_ASSAULT_REVENGE });
    }

    /// <summary>
    /// The minigame's reward: credits for the score, once per minigame battle.
    /// </summary>
    internal void RequestMinigameReward (ClientSession session, CM_REQUEST_MINIGAME_REWARD request, long now)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      if (ship == null || account.Battle == null || account.Battle.Type != BattleType.MINIGAME || request.score < 0)
      {
        return;
      }
      account.Battle = null;
      int credits = shipRules.StoreGold(ship, request.score / MINIGAME_SCORE_PER_CREDIT, now);
      SendGold(session, ship);
      session.Send(new SM_MINIGAME_RESULT { rewardInfo = new RewardInfo { rewardType = RewardType.CREDITS, rewardAmount = credits, targetShipOid = ship.Oid } });
    }

    /// <summary>
    /// NORMAL matching picks another account holding a mech (a shuffle: one not shown yet in this
    /// matching, for its cost in gold); DESIRED keeps the opponent the battle was asked for.
    /// </summary>
    internal void RequestMatch (ClientSession session, RequestMatchPacket request, long now)
    {
      Account account = session.Account;
      BattleSession battle = account.Battle;
      ShipState ship = account.FindShip(request.shipOid);
      MatchResponse response = MatchResponse.SUCCESS;
      if (ship == null || battle == null || battle.Engaged || !battle.Type.IsPvpType()
        || (request.matchType == MatchType.DESIRED) != (battle.Opponent != null && battle.FindAnotherMatchCount == 1 && !battle.Type.IsShuffleAllowed()))
      {
        response = MatchResponse.ERROR_OCCURED;
      }
      else if (request.matchType == MatchType.NORMAL)
      {
        int cost = battle.FindAnotherMatchCount * clientConfig.GetInt(ClientConfigKey.MATCHING_SHUFFLE_COST);
        List<Account> candidates = accounts.All.Where(other => other != account && other != battle.Opponent && HasMech(other)).ToList();
        if (candidates.Count == 0)
        {
          response = MatchResponse.NO_OPPONENTS;
        }
        else if (request.requestNewOpponent && battle.Opponent != null && ShipRules.Gold(ship) < cost)
        {
          response = MatchResponse.NOT_ENOUGH_GOLD;
        }
        else
        {
          if (request.requestNewOpponent && battle.Opponent != null)
          {
            TakeGold(ship, cost);
            SendGold(session, ship);
            battle.FindAnotherMatchCount++;
          }
          battle.Opponent = candidates[Random.Next(candidates.Count)];
        }
      }
      if (response == MatchResponse.SUCCESS)
      {
        session.Send(MatchInfo(battle, now));
      }
      session.Send(new MatchResponsePacket { matchResponse = response });
    }

    internal void RequestPvpBattle (ClientSession session, CM_REQUEST_PVP_BATTLE request)
    {
      BattleSession battle = session.Account.Battle;
      ShipState ship = session.Account.FindShip(request.shipOid);
      if (ship == null || battle == null || battle.Engaged || battle.Opponent == null || battle.ShipOid != ship.Oid)
      {
        Console.WriteLine("GameServer: no matched battle to engage");
        return;
      }
      ShipState opponentShip = battle.Opponent.Ships[0];
      battle.OpponentMechs.AddRange(opponentShip.Mechs.Select(mech => Fighter(mech, opponentShip)));
      Engage(session, battle, ship);
    }

    internal void RequestNpcBattle (ClientSession session, CM_REQUEST_NPC_BATTLE request)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      NpcMechTemplate npc;
      if (ship == null || account.Battle != null && account.Battle.Engaged || !staticData.NpcMechData.MechList.TryGetValue(request.npcId, out npc))
      {
        Console.WriteLine("GameServer: no NPC battle for npc " + request.npcId);
        return;
      }
      BattleSession battle = new BattleSession { Type = BattleType.NPC_SKIRMISH, ShipOid = ship.Oid, NpcId = npc.NpcId };
      Mech.Model.MechParts.Mech mech = new Mech.Model.MechParts.Mech(0, npc.Name);
      mech.MechStats = new MechStats(mech);
      Equip(mech, MechPartsEquipSlot.PILOT, partFactory.CreateItem(npc.Pilot));
      Equip(mech, MechPartsEquipSlot.TORSO, partFactory.CreateItem(npc.Torso));
      Equip(mech, MechPartsEquipSlot.LEFT_ARM, partFactory.CreateItem(npc.LeftArm));
      Equip(mech, MechPartsEquipSlot.RIGHT_ARM, partFactory.CreateItem(npc.RightArm));
      Equip(mech, MechPartsEquipSlot.LEGS, partFactory.CreateItem(npc.Legs));
      // No oid of the player's own mechs: an NPC mech's is negative.
      battle.OpponentMechs.Add(new BattleFighter { Oid = -npc.NpcId, Slot = 0, Mech = mech });
      account.Battle = battle;
      Engage(session, battle, ship);
    }

    /// <summary>
    /// The chosen mech must be the player's and standing, and an opponent mech too; from the
    /// second fight on, a mech not used yet in this battle costs the fuel of a fight.
    /// </summary>
    internal void MechFightStart (ClientSession session, CM_MECH_FIGHT_START request, long now)
    {
      Account account = session.Account;
      BattleSession battle = account.Battle;
      BattleFighter mech = battle == null || battle.Oid != request.battleOid ? null : battle.PlayerMechs.Find(candidate => candidate.Oid == request.mechOid);
      if (mech == null || !mech.Alive || battle.Fight != null || battle.OpponentNextMech() < 0)
      {
        session.Send(new SM_MECH_FIGHT_START_RESPONSE { result = FightStartResult.ERROR });
        return;
      }
      ShipState ship = account.FindShip(battle.ShipOid);
      if (battle.FightsHeld > 0 && !mech.Used && !PayFuel(session, ship, now))
      {
        session.Send(new SM_MECH_FIGHT_START_RESPONSE { result = FightStartResult.NO_FUEL });
        return;
      }
      mech.Used = true;
      BattleFighter opponent = battle.OpponentMechs.Find(candidate => candidate.Slot == battle.OpponentNextMech());
      CrewQuarterTemplate crewQuarter = shipRules.CrewQuarterInForce(ship, now);
      CrewQuarterTemplate opponentCrewQuarter = battle.Opponent == null ? crewQuarter : shipRules.CrewQuarterInForce(battle.Opponent.Ships[0], now);
      battle.Fight = new MechFight(mech, crewQuarter.MaxFocus, (int)(crewQuarter.FocusRegenPerTurn * ship.FocusRegenMod), opponent,
        opponentCrewQuarter.MaxFocus, opponentCrewQuarter.FocusRegenPerTurn, Random,
        index => PlayerSkill(account, ship, mech, index), index => UsePowerUp(session, ship, index));
      session.Send(new SM_MECH_FIGHT_START_RESPONSE { result = FightStartResult.OK });
      NextTurn(session, battle, now);
    }

    internal void MechFightNextTurn (ClientSession session, CM_MECH_FIGHT_NEXT_TURN request, long now)
    {
      BattleSession battle = session.Account.Battle;
      if (battle == null || battle.Oid != request.battleOid || battle.Fight == null)
      {
        return;
      }
      if (request.useSkillIndex >= 0)
      {
        battle.Fight.RequestedSkillIndex = request.useSkillIndex;
      }
      NextTurn(session, battle, now);
    }

    internal void ReportAccuracyGrade (ClientSession session, CM_REPORT_ACCURACY_GRADE request, long now)
    {
      BattleSession battle = session.Account.Battle;
      // NaN: no crosshair was shown in that fight.
      if (battle != null && battle.Oid == request.battleOid && !float.IsNaN(request.grade))
      {
        battle.AccuracyGrades.Add(Math.Clamp(request.grade, 0f, 1f));
        if (request.grade >= 0.95f)
        {
          // An ace rating, as the client grades the fight.
          server.Achievements.Met<AccuracyAchievement>(session.Account, now, session.Account.FindShip(battle.ShipOid));
        }
      }
    }

    /// <summary>
    /// The battle is lost without a reply: the client has already left it.
    /// </summary>
    internal void Withdraw (ClientSession session, CM_REQUEST_WITHDRAW_PVP_BATTLE request)
    {
      Account account = session.Account;
      if (account.Battle != null && account.Battle.Oid == request.battleOid)
      {
        account.Battle = null;
        account.WinStreak = 0;
      }
    }

    private void Engage (ClientSession session, BattleSession battle, ShipState ship)
    {
      battle.PlayerMechs.AddRange(ship.Mechs.Select(mech => Fighter(mech, ship)));
      battle.Oid = accounts.NextOid();
      session.Send(new SM_PVP_BATTLE_START { battleOid = battle.Oid, opponentNextMech = battle.OpponentNextMech() });
    }

    /// <summary>
    /// Sends the fight's next turn; after its last, the fight's end, and after the last fight of
    /// either side, the battle's result.
    /// </summary>
    private void NextTurn (ClientSession session, BattleSession battle, long now)
    {
      MechFight fight = battle.Fight;
      session.Send(fight.NextTurn(battle.Oid));
      if (!fight.Over)
      {
        return;
      }
      battle.Fight = null;
      battle.FightsHeld++;
      session.Send(new SM_MECH_FIGHT_END
      {
        battleOid = battle.Oid,
        result = fight.Winner == fight.Player ? MechFightResult.Victory : MechFightResult.Defeat,
        opponentNextMech = battle.OpponentNextMech()
      });
      if (battle.OpponentNextMech() < 0 || !battle.PlayerMechs.Any(mech => mech.Alive))
      {
        FinishBattle(session, battle, battle.OpponentNextMech() < 0, now);
      }
      if (fight.Winner == fight.Player)
      {
        // After the battle's result, so that its loot is stored before the achievement's reward.
        server.Achievements.Met<DestroyerAchievement>(session.Account, now, session.Account.FindShip(battle.ShipOid));
      }
    }

    /// <summary>
    /// A won battle that is not a free one loots a share of the opponent's gold, earns faction
    /// points and the credits of the fights' mean accuracy; ranking points and the win streak
    /// follow the result. A base assault leaves the defender a mail.
    /// </summary>
    private void FinishBattle (ClientSession session, BattleSession battle, bool won, long now)
    {
      Account account = session.Account;
      account.Battle = null;
      ShipState ship = account.FindShip(battle.ShipOid);
      List<RewardInfo> rewards = new List<RewardInfo>();
      int loot = 0;
      if (won && !battle.Type.IsFreePvpType())
      {
        loot = shipRules.StoreGold(ship, TakeGold(battle.Opponent.Ships[0], Loot(battle.Opponent)), now);
        rewards.Add(new RewardInfo { rewardType = RewardType.CREDITS, rewardAmount = loot, targetShipOid = ship.Oid });
        int factionPoints = FACTION_POINTS_PER_MECH * battle.OpponentMechs.Count;
        rewards.Add(new RewardInfo { rewardType = RewardType.FACTION_POINTS, rewardAmount = factionPoints, targetShipOid = ship.Oid });
        server.GalacticWars.AddFactionPoints(account, ship.CurrentPlanetId, factionPoints);
        int accuracyCredits = shipRules.StoreGold(ship, AccuracyCredits(battle.AccuracyGrades), now);
        rewards.Add(new RewardInfo { rewardType = RewardType.CREDITS, rewardAmount = accuracyCredits, targetShipOid = ship.Oid });
        SendGold(server.SessionOf(battle.Opponent), battle.Opponent.Ships[0]);
      }
      if (!battle.Type.IsFreePvpType())
      {
        account.RankingPoints = Math.Max(0, account.RankingPoints + (won ? RANKING_POINTS_WIN : -RANKING_POINTS_LOSS));
        account.WinStreak = won ? account.WinStreak + 1 : 0;
      }
      if (battle.Type == BattleType.BASE_ASSAULT)
      {
        Mail(battle.Opponent, new MailState
        {
          Oid = accounts.NextOid(),
          Type = won ? MailType.BASE_ASSAULTED : MailType.BASE_ASSAULT_DEFENDED,
          Timestamp = now,
          Sender = account.PlayerName,
          Message = won ? account.PlayerName + "\t" + loot : account.PlayerName
        });
      }
      MailState revenged = account.Mails.Find(mail => mail.Oid == battle.RevengeMailOid);
      if (won && revenged != null)
      {
        // The client keeps the first mail of an id: the base assault mail goes, the revenged one comes.
        revenged.Type = MailType.REVENGE;
        session.Send(new SM_MAIL_REMOVE { mailOids = new[] { revenged.Oid }, result = MailRemoveResult.SUCCESS });
        session.Send(statePackets.Mail(revenged));
      }
      SendGold(session, ship);
      session.Send(statePackets.PlayerInfo(account));
      session.Send(new SM_PVP_BATTLE_RESULT { battleOid = battle.Oid, result = won ? BattleResult.WIN : BattleResult.LOSE, rewards = rewards.ToArray() });
      if (won && !battle.Type.IsFreePvpType() && account.WinStreak > 1)
      {
        server.Achievements.Met<WinStreakAchievement>(account, now, ship);
      }
      if (won && battle.PlayerMechs.Count(mech => !mech.Alive) >= 2)
      {
        server.Achievements.Met<ResurgenceAchievement>(account, now, ship);
      }
      if (!won && battle.Type == BattleType.BASE_ASSAULT)
      {
        server.Achievements.Met<DefendedShipAchievement>(battle.Opponent, now);
      }
    }

    private void Mail (Account account, MailState mail)
    {
      account.Mails.Add(mail);
      ClientSession session = server.SessionOf(account);
      if (session != null)
      {
        session.Send(statePackets.Mail(mail));
      }
    }

    private MatchInfoPacket MatchInfo (BattleSession battle, long now)
    {
      Account opponent = battle.Opponent;
      ShipState opponentShip = opponent.Ships[0];
      battle.Rewards = battle.Type.IsFreePvpType() ? new RewardInfo[0] : new[]
      {
        new RewardInfo { rewardType = RewardType.CREDITS, rewardAmount = Loot(opponent), targetShipOid = battle.ShipOid },
        new RewardInfo { rewardType = RewardType.FACTION_POINTS, rewardAmount = FACTION_POINTS_PER_MECH * opponentShip.Mechs.Count, targetShipOid = battle.ShipOid }
      };
      return new MatchInfoPacket
      {
        findAnotherMatchCount = battle.FindAnotherMatchCount,
        opponentName = opponent.PlayerName,
        rankingPoints = opponent.RankingPoints,
        ranking = opponent.Rank,
        maxFocus = shipRules.CrewQuarterInForce(opponentShip, now).MaxFocus,
        mechs = opponentShip.Mechs.Select(mech =>
        {
          BattleFighter fighter = Fighter(mech, opponentShip);
          FullMechInfoPacket full = statePackets.FullMech(opponentShip, mech);
          return new OpponentMechInfoPacket
          {
            name = mech.Name,
            slot = mech.Slot,
            equippedItems = full.equippedItems,
            maxHp = fighter.MaxHp,
            speed = fighter.Speed,
            attack = fighter.Mech.MechStats.TotalAttack
          };
        }).ToArray(),
        rewards = battle.Rewards
      };
    }

    /// <summary>
    /// A mech of a ship as it fights: the game's own mech of its parts, with their passive
    /// skills and the ship's technologies.
    /// </summary>
    internal BattleFighter Fighter (MechState state, ShipState ship)
    {
      Mech.Model.MechParts.Mech mech = new Mech.Model.MechParts.Mech(state.Slot, state.Name);
      mech.MechStats = new MechStats(mech);
      foreach (KeyValuePair<MechPartsEquipSlot, MechPartState> part in state.Parts)
      {
        Equip(mech, part.Key, partFactory.CreateItem(statePackets.MechPart(part.Value)));
      }
      foreach (KeyValuePair<int, int> technology in ship.Technologies)
      {
        TechnologyTemplate template = staticData.TechnologyData.GetTechnologyTemplate(technology.Key, technology.Value);
        mech.MechStats.ApplyStatModifiers(template, template.ShipModifiers);
      }
      return new BattleFighter { Oid = state.Oid, Slot = state.Slot, Mech = mech };
    }

    private static void Equip (Mech.Model.MechParts.Mech mech, MechPartsEquipSlot slot, MechPart part)
    {
      switch (slot)
      {
        case MechPartsEquipSlot.PILOT: mech.Pilot = (Pilot)part; break;
        case MechPartsEquipSlot.TORSO: mech.Torso = (TorsoMechPart)part; break;
        case MechPartsEquipSlot.LEFT_ARM: mech.LeftArm = (ArmMechPart)part; break;
        case MechPartsEquipSlot.RIGHT_ARM: mech.RightArm = (ArmMechPart)part; break;
        case MechPartsEquipSlot.LEGS: mech.Legs = (LegsMechPart)part; break;
      }
      if (part.PassiveSkillTemplate != null)
      {
        mech.MechStats.ApplyStatModifiers(part, part.PassiveSkillTemplate.StatModifiers);
      }
    }

    /// <summary>
    /// Skills 0-2 are the pilot's, 3 and 4 the ship's power-ups while the player owns one.
    /// </summary>
    private ActiveSkillTemplate PlayerSkill (Account account, ShipState ship, BattleFighter mech, int index)
    {
      if (index < 3)
      {
        return index < mech.Skills.Length ? mech.Skills[index] : null;
      }
      int itemId = index == 3 ? ship.ExtraSkillItem1 : ship.ExtraSkillItem2;
      int count;
      ItemTemplate item;
      if (index > 4 || !account.Inventory.TryGetValue(itemId, out count) || count <= 0 || !staticData.ItemsData.ItemList.TryGetValue(itemId, out item))
      {
        return null;
      }
      return staticData.ActiveSkillData.SkillList[((ConsumableItemTemplate)item).SkillId];
    }

    private void UsePowerUp (ClientSession session, ShipState ship, int index)
    {
      if (index < 3)
      {
        return;
      }
      int itemId = index == 3 ? ship.ExtraSkillItem1 : ship.ExtraSkillItem2;
      session.Account.Inventory[itemId]--;
      session.Send(new InventoryItemInfoPacket { itemId = itemId, newCount = session.Account.Inventory[itemId] });
    }

    private static bool HasMech (Account account)
    {
      return account.Ships.Count > 0 && account.Ships[0].Mechs.Count > 0;
    }

    private static int Loot (Account opponent)
    {
      return ShipRules.Gold(opponent.Ships[0]) * LOOT_PERCENT / 100;
    }

    private int AccuracyCredits (List<float> grades)
    {
      float grade = grades.Count == 0 ? 0 : grades.Average();
      return clientConfig.GetInt(grade >= 0.95f ? ClientConfigKey.ACCURACY_ACE_CREDIT_REWARD
        : grade >= 0.8f ? ClientConfigKey.ACCURACY_GREAT_CREDIT_REWARD
        : grade >= 0.7f ? ClientConfigKey.ACCURACY_GOOD_CREDIT_REWARD
        : grade >= 0.5f ? ClientConfigKey.ACCURACY_POOR_CREDIT_REWARD
        : ClientConfigKey.ACCURACY_BAD_CREDIT_REWARD);
    }

    /// <summary>
    /// The fuel of a fight, with what the generator has made since it was last counted; false
    /// (and nothing paid) when there is not enough.
    /// </summary>
    private bool PayFuel (ClientSession session, ShipState ship, long now)
    {
      double fuel = shipRules.Fuel(ship, now);
      int cost = clientConfig.GetInt(ClientConfigKey.MECH_FIGHT_COST_FUEL);
      if (fuel < cost)
      {
        return false;
      }
      ship.Fuel = fuel - cost;
      ship.FuelTime = now;
      session.Send(statePackets.ShipUpdate(ship));
      return true;
    }


    /// <summary>
    /// Out of the ship's storages, at most what they hold; returns what was taken.
    /// </summary>
    private static int TakeGold (ShipState ship, int amount)
    {
      int taken = Math.Min(amount, ShipRules.Gold(ship));
      ShipRules.SpendGold(ship, taken);
      return taken;
    }

    private void SendGold (ClientSession session, ShipState ship)
    {
      if (session == null)
      {
        return;
      }
      foreach (GoldStorageState storage in ship.Storages)
      {
        session.Send(statePackets.GoldStorageUpdate(storage));
      }
    }

  }
}
