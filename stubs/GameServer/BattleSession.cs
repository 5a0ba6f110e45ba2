// Stand-in for the game server: the battle a player has asked for, from the request through the
// matching to the fights against the opponent's mechs (another account's or a static NPC's).
using System.Collections.Generic;
using System.Linq;
using Mech.Battle;
using Mech.Network.Packets;

namespace GameServer
{
  internal class BattleSession
  {
    internal BattleType Type;
    internal long ShipOid;
    // The opponent account; null for an NPC battle and until a match is found.
    internal Account Opponent;
    internal int NpcId;
    internal long RevengeMailOid;
    // The number of the next shuffle, which costs that many times MATCHING_SHUFFLE_COST.
    internal int FindAnotherMatchCount = 1;
    internal RewardInfo[] Rewards = new RewardInfo[0];

    // Set once engaged (SM_PVP_BATTLE_START).
    internal long Oid;
    internal readonly List<BattleFighter> PlayerMechs = new List<BattleFighter>();
    internal readonly List<BattleFighter> OpponentMechs = new List<BattleFighter>();
    internal MechFight Fight;
    internal int FightsHeld;
    internal readonly List<float> AccuracyGrades = new List<float>();

    internal bool Engaged
    {
      get { return Oid != 0; }
    }

    /// <summary>
    /// The slot of the opponent's first mech still standing, or -1.
    /// </summary>
    internal int OpponentNextMech ()
    {
      BattleFighter next = OpponentMechs.FirstOrDefault(mech => mech.Alive);
      return next == null ? -1 : next.Slot;
    }
  }
}
