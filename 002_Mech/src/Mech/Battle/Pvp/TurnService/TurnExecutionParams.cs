/*
 * Bundles the inputs for one turn into a plain data holder: the attacking and attacked mechs, the
 * old and new distance, attacks grouped by type, the skill cast result, continuous effects, and
 * both players' focus values.
 */
using System.Collections.Generic;
using Mech.Battle.Pvp.Matching;
using Mech.Network.Packets;


namespace Mech.Battle.Pvp.TurnService
{
    class TurnExecutionParams
    {
        public MechInBattle attackingMechInBattle;
        public MechInBattle attackedMechInBattle;
        public int newDistance;
        public int oldDistance;
        public Dictionary<AttackType, List<AttackInfo>> attacks;
        public SkillUseResult castResult;
        public EffectResult[] continousEffects;
        public int attackingPlayerFocus;
        public int attackedPlayerFocus;
        
    }
}
