using System.Collections;
using System.Collections.Generic;
using Mech.GameData;
using Mech.Network.Packets;
using Mech.StaticData;
using UnityEngine;

namespace Mech.Battle.Pvp.TurnService {
    public partial class PvPBattleTurnService {

        /// <summary>
        /// Plays one turn in order: ongoing effects, the attacker's move, its skill, then its
        /// attacks type by type. The server's focus values are set at the end; the next turn is
        /// asked for unless one is already queued or the fight's end has arrived, and then the
        /// next queued action runs.
        /// </summary>
        private IEnumerator ExecuteTurnActions(TurnExecutionParams parameters) {
            Model.MechParts.Mech attackingMech = parameters.attackingMechInBattle.mech;
            Model.MechParts.Mech attackedMech = parameters.attackedMechInBattle.mech;
            bool isAttacking = parameters.attackingMechInBattle == GameContainer.BattleState.GetPlayerMech();

            battleUIController.FocusOnPlayerPanel(isAttacking);

            // Ongoing effects of earlier skills land first, with the attacker as their source.
            yield return monoBehaviourWrapper.StartCoroutine(ExecuteSkillEffects(attackingMech, parameters.continousEffects));

            // A new distance of 0 means the mechs stay where they are this turn.
            if (parameters.newDistance != 0) {
                cameraController.PlayMovementCameraAnimation(GetCameraActiveTarget(attackingMech));
                float movementTime = UpdateMechPosition(attackingMech.Mech3D, attackedMech.Mech3D, parameters.newDistance, parameters.oldDistance, true);
                yield return new WaitForSeconds(movementTime);
            }

            if (parameters.castResult != null) {
                ActiveSkillTemplate skill = parameters.castResult.Skill;
                UseSkillCostFocus(isAttacking, skill.FocusCost);
                ged.FightSkillCastResult(parameters.attackingMechInBattle, parameters.castResult);

                // A failed cast is announced and paid for, but plays nothing.
                if (parameters.castResult.IsSuccess()) {
                    float skillAnimationTime = attackingMech.Mech3D.Controller.PlaySkillAnimation(skill);
                    Model.MechParts.Mech animationTargetMech = skill.AnimationTarget == SkillTargeting.SELF ? attackingMech : attackedMech;
                    bool hasAnimationEffect = !string.IsNullOrEmpty(skill.AnimationEffect);
                    if (hasAnimationEffect) {
                        animationTargetMech.Mech3D.Controller.PlaySkillAttackAnimation(skill.AnimationEffect);
                    }

                    float playSkillAnimationTime = skillAnimationTime * PLAY_SKILL_ANIMATION_BEFORE_CUT_TO_HIT_PERCENT;
                    yield return new WaitForSeconds(playSkillAnimationTime);
                    yield return monoBehaviourWrapper.StartCoroutine(ExecuteSkillEffects(attackingMech, parameters.castResult.GetEffectResults()));
                    // The skill stays on screen for the rest of its animation, and at least
                    // SHOW_SKILL_ANIMATION_TIME_S.
                    yield return new WaitForSeconds(Mathf.Max(skillAnimationTime - playSkillAnimationTime, SHOW_SKILL_ANIMATION_TIME_S));
                    if (hasAnimationEffect) {
                        animationTargetMech.Mech3D.Controller.DestroySkillAttackAnimation();
                    }
                }
            }

            // The player's attacks come with the crosshair game. Its hits change no damage; they
            // only add up to the accuracy grade reported when the fight ends.
            if (isAttacking && parameters.attacks.Count > 0) {
                battleUIController.SpawnRandomCrosshairGame((hits, shown) => {
                    totalCrossHairsHit += hits;
                    totalCrossHairs += shown;
                });
            }

            foreach (KeyValuePair<AttackType, List<AttackInfo>> attackGroup in parameters.attacks) {
                AttackType attackType = attackGroup.Key;
                List<AttackInfo> attacks = attackGroup.Value;
                bool hasSuccessAttack = attacks.Exists(attack => attack.result.IsSuccess());
                bool isOutOfRange = attacks.Exists(attack => attack.result == HitResult.OUT_OF_RANGE);

                cameraController.PlayCameraAnimation(GetCameraActiveTarget(attackingMech));
                float attackAnimationTime = attackingMech.Mech3D.Controller.PlayAttackAnimation(attackType);
                float playAttackAnimationTime;
                if (MechFightState.Distance >= DISTANCE_REQ_FOR_HIT_CUT) {
                    // From afar the camera cuts to the attacked mech partway through the attack, in
                    // time for the hit.
                    playAttackAnimationTime = attackAnimationTime * PLAY_ATTACK_ANIMATION_BEFORE_CUT_TO_HIT_PERCENT;
                    yield return new WaitForSeconds(playAttackAnimationTime);
                    cameraController.PlayCameraAnimation(GetCameraActiveTarget(attackedMech));
                    yield return new WaitForSeconds(CAMERA_TRANSITION_TIME);
                } else {
                    // Up close both mechs are in shot, so the hit lands after a fixed delay and
                    // without a cut.
                    playAttackAnimationTime = CLOSE_DISTANCE_HIT_DELAY;
                    yield return new WaitForSeconds(playAttackAnimationTime);
                }

                if (hasSuccessAttack) {
                    attackedMech.Mech3D.Controller.PlayGetHitAnimation(GetHitType(attackingMech, attackType));
                }
                LaunchAttackedInfoText(parameters.attackedMechInBattle, hasSuccessAttack, isOutOfRange, attackingMech, attacks);

                // A hit waits out the rest of the attack animation, a miss only a short pause.
                yield return new WaitForSeconds(hasSuccessAttack ? Mathf.Max(attackAnimationTime - playAttackAnimationTime, 0f) : DEFAULT_MISSED_HIT_DELAY);
            }

            UpdateTurnEndFocus(parameters, isAttacking);

            // The player's skill request is kept until the player has cast a skill, so it is sent
            // again with each request until then.
            if (!MechFightState.HasTurnsToExecute && !IsEndOfFight) {
                monoBehaviourWrapper.StartCoroutine(ReqNextTurnDelayed(isAttacking && parameters.castResult != null));
            }
            TurnFinished();
        }
    }
}
