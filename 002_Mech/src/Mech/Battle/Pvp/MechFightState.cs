/*
 * Buffers the turns of one mech fight in arrival order, along with the end info, any requested
 * active skill and flags for turn execution.
 */
using System.Collections.Generic;
using Mech.Network.Packets;
using Mech.StaticData;

namespace Mech.Battle.Pvp
{
    public class MechFightState
    {
        public Queue<SM_MECH_FIGHT_TURN> Turns = new Queue<SM_MECH_FIGHT_TURN>();
        public SM_MECH_FIGHT_END FightEndInfo;
        public ActiveSkillTemplate RequestedActiveSkill;
        public int requestedSkillIndex = -1;
        public bool FightInitialized;
        public bool HasTurnsToExecute { get { return Turns.Count > 0; } }
        public bool TurnIsDuringExecution;
        public int TurnNumber = 0;
        public int Distance = 100;

        public SM_MECH_FIGHT_TURN GetNextTurn()
        {
            // Returns null on an empty queue instead of letting Dequeue throw.
            if (Turns.Count > 0)
            {
                return Turns.Dequeue();
            }
            return null;
        }
    }
}
