// Stand-in for the game server: an account and the player state the server keeps for it (in
// memory only).
using System.Collections.Generic;
using Mech.Model.Player.Settings;

namespace GameServer
{
  internal class Account
  {
    internal long PlayerOid;
    internal string UniqueIdentifier;
    internal string Password;
    internal string PlayerName;

    internal int SmallTokens;
    internal int LargeTokens;
    internal int RareTokens;
    internal int UltraTokens;
    internal int Diamonds;
    internal int RankingPoints;
    // The rank in the running galactic war, -1 out of it.
    internal int Rank;
    internal int WinStreak;
    internal int FriendPoints;
    internal int ReferralsCount;

    // Epoch milliseconds of the current login and of the one before it (0 when there was none).
    internal long LoginTime;
    internal long LastLoginTime;
    internal int ConsecutiveLogins;

    // Each setting's value as the client sent it: a JSON object such as {"value":3}.
    internal readonly Dictionary<PlayerSettingKey, string> Settings = new Dictionary<PlayerSettingKey, string>();

    internal int PartsBaseCapacity;
    // Parts not equipped on a mech.
    internal readonly List<MechPartState> StoredParts = new List<MechPartState>();
    // Consumable item id to count.
    internal readonly Dictionary<int, int> Inventory = new Dictionary<int, int>();
    internal readonly List<ShipState> Ships = new List<ShipState>();
    internal readonly List<MailState> Mails = new List<MailState>();
    // Other accounts: the allies, those this one has invited and those that have invited it.
    internal readonly List<Account> Allies = new List<Account>();
    internal readonly List<Account> SentInvitations = new List<Account>();
    internal readonly List<Account> ReceivedInvitations = new List<Account>();
    internal readonly List<Mech.Network.Packets.CompletedAchievement> Achievements = new List<Mech.Network.Packets.CompletedAchievement>();
    // The battle asked for and not yet over, or null.
    internal BattleSession Battle;

    internal ShipState FindShip (long shipOid)
    {
      return Ships.Find(ship => ship.Oid == shipOid);
    }
  }
}
