/*
 * Holds the state of one battle: the battle type, the matched opponent, the current fight and the
 * mechs on both sides. The constructor copies the player's mechs from the selected ship into
 * battle wrappers. Setting OpponentMechSlot also queues that slot, so each opponent mech brought
 * in can later be taken out once for clearing. BattleTypeMethods adds extension checks that group
 * battle types.
 */
using System.Collections.Generic;
using Mech.Battle.Pvp;
using Mech.Battle.Pvp.Matching;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.Network.Packets;

namespace Mech.Battle
{
    public class BattleState
    {
        public BattleType BattleType;
        public MatchedOpponentInfo MatchedOpponentInfo;
        public long ActiveBattleOid;
        public int FightNumber;
        public MechFightState MechFightState;
        public SM_PVP_BATTLE_RESULT BattleEndInfo;

        public int PlayerFocus;
        public int OpponentFocus;

        private int opponentMechSlot = 0;
        public int PlayerMechSlot = 0;
        public Dictionary<int, MechInBattle> YourMechs = new Dictionary<int, MechInBattle>();
        private Queue<int> OponnentMechSlotToBeCleared = new Queue<int>();

        public BattleState(BattleType battleType)
        {
            BattleType = battleType;
            var mechs = GameContainer.Player.SelectedShip.Mechs;
            foreach (var mech in mechs)
            {
                YourMechs[mech.Key] = new MechInBattle(mech.Value);
            }
        }

        /// <summary>
        /// Every non-negative assignment is queued, duplicates included, while -1 is stored but not
        /// queued. Example: setting 0, then 2, then -1 queues [0, 2] and makes GetOpponnentMech
        /// return null.
        /// </summary>
        public int OpponentMechSlot
        {
            get { return opponentMechSlot; }
            set 
            { 
                opponentMechSlot = value;
                if (opponentMechSlot >= 0)
                {
                    OponnentMechSlotToBeCleared.Enqueue(opponentMechSlot);
                }
            }
        }
        
        public MechInBattle GetOpponnentMech()
        {
            if (OpponentMechSlot == -1)
            {
                return null;
            }
            // Needs MatchedOpponentInfo to be set first and a slot within Mechs; a null entry at
            // that slot is returned as null.
            return MatchedOpponentInfo.Mechs[OpponentMechSlot];
        }

        public MechInBattle GetFirstMechToBeCleared()
        {
            if (OponnentMechSlotToBeCleared.Count > 0)
            {
                return MatchedOpponentInfo.Mechs[OponnentMechSlotToBeCleared.Dequeue()];
            }
            return null;
        }

        public MechInBattle GetPlayerMech()
        {
            if (PlayerMechSlot == -1)
            {
                return null;
            }
            // Uses the Dictionary indexer, so a slot the selected ship had no mech for throws
            // KeyNotFoundException.
            return YourMechs[PlayerMechSlot];
        }

        internal MechInBattle GetMechInBattleOnSlot(int slot)
        {
            return YourMechs[slot];
        }
    }

    internal static class BattleTypeMethods
    {
        public static bool IsPvpType(this BattleType type)
        {
            return type == BattleType.SKIRMISH
                || type == BattleType.BASE_ASSAULT
                || type == BattleType.BASE_ASSAULT_REVENGE
                || type.IsFreePvpType();
        }

        public static bool IsShuffleAllowed(this BattleType type)
        {
            // Narrower than IsPvpType: revenge assaults and the free types are excluded.
            return type == BattleType.SKIRMISH || type == BattleType.BASE_ASSAULT;
        }

        public static bool IsFreePvpType(this BattleType type)
        {
            return type == BattleType.ALLY_COMPETITION_PVP 
                || type == BattleType.FRIENDLY_PVP
                || type == BattleType.NPC_SKIRMISH;
        }
    }
}
