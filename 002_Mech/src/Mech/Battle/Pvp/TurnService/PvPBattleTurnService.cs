/*
 * Plays a PvP mech fight on the client, turn by turn, from the server state kept in
 * GameContainer.BattleState.MechFightState. TryExecuteNewAction is the entry point. On the first
 * call it places the mechs, their shadows and the camera, then runs the intro coroutine. On later
 * calls it goes to ExecuteNextTurn, which plays the next queued turn, ends the fight, or ends the
 * battle. Execute applies stat and distance changes, groups the attacks by type, and hands a
 * TurnExecutionParams to the ExecuteTurnActions coroutine; TurnFinished clears the
 * TurnIsDuringExecution flag and loops back into ExecuteNextTurn. The crosshair counters are
 * static, so every instance shares them; they add up over a fight and are reset in
 * AfterFightCleanup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mech.Config;
using Mech.GameData;
using Mech.Network.Packets;
using Mech.SceneControllers;
using Mech.StaticData;
using Mech.UI;
using Mech.UI.Views.Battle;
using Mech.Util;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.UI;
using Toolbox.Unity;
using Toolbox.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Mech.Battle.Pvp.TurnService {
    public partial class PvPBattleTurnService {

        //
        // Configuration / Limits
        //
        private const float PLAY_ANIMATION_BEFORE_CUT_TO_HIT_PERCENT = 0.3f;
        /// <summary>
        /// These are fractions of an animation's length to wait before the hit is shown. For
        /// example, ExecuteSkillEffects uses the 0.3 fraction, so a 2 s attack animation shows its
        /// hit after 0.6 s and then waits the remaining 1.4 s.
        /// </summary>
        private const float PLAY_SKILL_ANIMATION_BEFORE_CUT_TO_HIT_PERCENT = 0.35f;
        private const float PLAY_ATTACK_ANIMATION_BEFORE_CUT_TO_HIT_PERCENT = 0.50f;
        private const float CAMERA_TRANSITION_TIME = 0.1f;
        private const float DELAY_SHOW_MECH_INTRO = 1.75f;
        /// <summary>
        /// This is in milliseconds, because it is passed to taskManager.AddTask in OnFightFinished;
        /// the float delays here are in seconds for WaitForSeconds.
        /// </summary>
        private const long DELAY_DEAD_MECH_TIME_MS = 3000;
        private const float DEFAULT_MISSED_HIT_DELAY = 0.5f;
        /// <summary>
        /// Server distances are multiplied by this and truncated to int, so a server distance of 20
        /// becomes 6 and 45 becomes 15.
        /// </summary>
        private const float DISTANCE_TRANSFORMATION = 1f/3f;
        /// <summary>
        /// This small y offset puts each faction shadow just above its mech's base object once it
        /// is parented there.
        /// </summary>
        private static readonly Vector3 DEFAULT_FACTION_SHADOW_POS = new Vector3(0, 0.0001f, 0);
        private const float CLOSE_DISTANCE_HIT_DELAY = 1f;
        private const float DISTANCE_REQ_FOR_HIT_CUT = 6f;
        private const float REQ_NEXT_TURN_DELAY_TIME_S = 2f;
        private const float SHOW_SKILL_ANIMATION_TIME_S = 1.25f;
        //
        // Service Dependencies
        //
        [Inject] private MechGuiService guiService;
        [Inject] private Connection connection;
        [Inject] private MonoBehaviourWrapper monoBehaviourWrapper;
        [Inject] private TaskManager taskManager;
        [Inject] private GlobalEventDispatcher ged;

        //
        // Model Dependencies
        //
        [Inject] private PvPBattle2DUIController battleUIController;
        [Inject] private StaticDataLoader sdl;
        [Inject] private Analytics.MechAnalyticsService mechAnalyticsService;
        [Inject] private BattleSceneController battleSceneController;

        /// <summary>
        /// This is assigned only in SetupBattle; the intro, ShowMechDeath and CleanupBattle all
        /// dereference it, so SetupBattle must run first.
        /// </summary>
        private CameraAnimationController cameraController;
        private static int totalCrossHairsHit;//will contain the total number of crosshairs the user hit
        private static int totalCrossHairs;// will contain the total number of crosshairs that appeared for the user to hit
        /// <summary>
        /// The grade is kept in its own static field so it survives ResetCrossHairs, which runs
        /// right after it is computed; the delayed fight-end task and OnBattleFinished still read
        /// it.
        /// </summary>
        private static float crosshairGrade;

        /// <summary>
        /// This only records the request on the fight state. Nothing is sent here; RequestNextTurn
        /// includes requestedSkillIndex in the next CM_MECH_FIGHT_NEXT_TURN packet.
        /// </summary>
        public void RequestUsePilotSkill(int skillIndex, Mech.StaticData.ActiveSkillTemplate skillTemplate) {
            GameContainer.BattleState.MechFightState.requestedSkillIndex = skillIndex;
            GameContainer.BattleState.MechFightState.RequestedActiveSkill = skillTemplate;
            mechAnalyticsService.LogUseActiveSkill(skillTemplate.Name, GameContainer.BattleState.MechFightState.TurnNumber);
        }


        //
        // Everything starts here. When MechFightState is set, the server is telling us we are ready for the next action.
        //
        public void TryExecuteNewAction() {
            // Both flags are set before the intro starts. A repeated call during the intro then
            // matches neither branch, because the else branch needs TurnIsDuringExecution to be
            // false.
            if (MechFightState != null && !MechFightState.FightInitialized) {
                MechFightState.FightInitialized = true;
                MechFightState.TurnIsDuringExecution = true;

                var playerMech = GameContainer.BattleState.GetPlayerMech();
                var opponentMech = GameContainer.BattleState.GetOpponnentMech();
                SetupBattle(playerMech.mech, opponentMech.mech);

                // The intro coroutine is deferred until the battle UI view has loaded, since it
                // calls battleUIController at once.
                battleUIController.ExecuteWhenLoaded((loadedView) =>
                {
                    monoBehaviourWrapper.StartCoroutine(ExecuteMechIntro(playerMech.mech, opponentMech.mech));
                });

            } else if (MechFightState == null || !MechFightState.TurnIsDuringExecution) {
                ExecuteNextTurn();
            }
        }


        private void SetupBattle(Model.MechParts.Mech playerMech, Model.MechParts.Mech opponentMech) {
            playerMech.Mech3D.SetActive(true);
            opponentMech.Mech3D.SetActive(true);

            playerMech.Mech3D.Controller.PlayIdle();
            opponentMech.Mech3D.Controller.PlayIdle();

            // PlayerMech Initial Setup
            playerMech.Mech3D.SetupStartPosition(new Vector3(0, 0, -16.666668f));
            
            // The player starts at z -16.666668 and the opponent at +16.666668, so the mechs begin
            // about 33.33 units apart along z.
            playerMech.Mech3D.BaseMechObject.transform.rotation = Quaternion.identity;


            // A player with no side is treated as FACTION_A, so both shadow lookups still get a
            // faction; the opponent always gets the other one.
            Model.Galaxy.Faction playerFaction = GameContainer.Player.GalacticWar.Side;
            if (playerFaction == Model.Galaxy.Faction.NONE)
                playerFaction = Model.Galaxy.Faction.FACTION_A;

            GameObject ownFactionShadow = battleSceneController.GetFactionShadowObject(playerFaction);
            // Parenting the shadow to the mech base makes it follow the mech; CleanupBattle later
            // detaches both shadows.
            ownFactionShadow.transform.parent = playerMech.Mech3D.BaseMechObject.transform;
            ownFactionShadow.transform.localPosition = DEFAULT_FACTION_SHADOW_POS;

            GameObject opponentFactionShadow = battleSceneController.GetFactionShadowObject(Model.Galaxy.FactionMethods.GetOther(playerFaction));
            opponentFactionShadow.transform.parent = opponentMech.Mech3D.BaseMechObject.transform;
            opponentFactionShadow.transform.localPosition = DEFAULT_FACTION_SHADOW_POS;


            // OpponentMech Initial Setup
            opponentMech.Mech3D.SetupStartPosition(new Vector3(0, 0, 16.666668f));
            opponentMech.Mech3D.BaseMechObject.transform.rotation = new Quaternion(0, 180, 0, 0);

            // Setup Camera
            cameraController = battleSceneController.BattleCamera.GetComponent<CameraAnimationController>();
            cameraController.LeftTarget = playerMech.Mech3D.BaseMechObject.transform;
            cameraController.RightTarget = opponentMech.Mech3D.BaseMechObject.transform;
        }

        /// <summary>
        /// Shows each mech's intro and ability bonus info for DELAY_SHOW_MECH_INTRO seconds, 3.5 s
        /// in total, then starts the first turn.
        /// </summary>
        private IEnumerator ExecuteMechIntro(Model.MechParts.Mech playerMech, Model.MechParts.Mech opponentMech) {
            battleUIController.SetAbilityScreenActive(true);
            playerMech.Mech3D.Controller.PlayIntroAnimation();
            cameraController.PlayDeathAnimation(GetCameraActiveTarget(playerMech));
            battleUIController.ShowMechAbilityBonusInfo(playerMech);
            yield return new WaitForSeconds(DELAY_SHOW_MECH_INTRO);
       
            opponentMech.Mech3D.Controller.PlayIntroAnimation();
            cameraController.PlayIntroAnimation(opponentMech.Legs.Template.LegType, GetCameraActiveTarget(opponentMech));
            battleUIController.ShowMechAbilityBonusInfo(opponentMech);
            yield return new WaitForSeconds(DELAY_SHOW_MECH_INTRO);
            battleUIController.SetAbilityScreenActive(false);

            // TurnIsDuringExecution is still true from TryExecuteNewAction, which is fine because
            // ExecuteNextTurn does not check it.
            ExecuteNextTurn();
        }

        private void ExecuteNextTurn() {
            // Queued turns take priority over the end of the fight, and the end of the fight over
            // the end of the battle. If none applies, nothing happens until the next
            // TryExecuteNewAction.
            if (MechFightState != null && MechFightState.HasTurnsToExecute) {
                SM_MECH_FIGHT_TURN turnInfo = MechFightState.GetNextTurn();
                Execute(turnInfo);
            } else if (IsEndOfFight) {
                OnFightFinished();
            } else if (IsEndOfBattle) {
                OnBattleFinished();
            }
        }


        //
        // Event Orchestration
        //
        private void Execute(SM_MECH_FIGHT_TURN turnInfo) {
            // While this flag is set, TryExecuteNewAction will not start another turn;
            // TurnFinished clears it.
            MechFightState.TurnIsDuringExecution = true;
            MechFightState.TurnNumber++;
            ged.FightTurnStarted(MechFightState.TurnNumber);

            // Retrieve Start Turn Info
            MechInBattle attackingMechInBattle = GetAttackingMech(turnInfo.attackingMechOid);
            MechInBattle attackedMechInBattle = GetAttackedMech(turnInfo.attackingMechOid);
            
            // Server stat changes for both mechs are applied before the turn's coroutine starts.
            ApplyStatChanges(attackingMechInBattle, turnInfo.attackerStatsChanges);
            ApplyStatChanges(attackedMechInBattle, turnInfo.targetStatsChanges);

            // newDistance stays 0 unless the distance changed. For example, with a stored distance
            // of 15, a server value of 45 (45 → 15) leaves it at 0, while a server value of 60 (60
            // → 20) stores and passes 20.
            int newDistance = 0;
            int newNetworkDistance = (int)(turnInfo.newDistance * DISTANCE_TRANSFORMATION);
            int oldDistance = MechFightState.Distance;
            
            Debug.Log("Old dist: " + MechFightState.Distance + " vs new dist: " + newNetworkDistance);
            if (ShouldMove(newNetworkDistance)) {
                MechFightState.Distance = newDistance = newNetworkDistance;
            }
            Debug.Log("new dist: " + newDistance);

            var attackInfoMap = GenerateAttackInfoMap(turnInfo);

            SkillUseResult skillUseResult = null;
            // A skillId of -1 means no skill was used this turn; any other id indexes the static
            // ActiveSkillData list.
            if (turnInfo.skillUseInfo.skillId != -1) {
                StaticData.ActiveSkillTemplate trueTemplate = sdl.DATA.ActiveSkillData.SkillList[turnInfo.skillUseInfo.skillId];
                skillUseResult = new SkillUseResult(trueTemplate, turnInfo.skillUseInfo);
            }

            // The service has no MonoBehaviour base, so its coroutines run on the injected
            // MonoBehaviourWrapper.
            monoBehaviourWrapper.StartCoroutine(ExecuteTurnActions(new TurnExecutionParams {
                attackingMechInBattle = attackingMechInBattle,
                attackedMechInBattle = attackedMechInBattle,
                newDistance = newDistance,
                oldDistance = oldDistance,
                attacks = attackInfoMap,
                castResult = skillUseResult,
                continousEffects = turnInfo.continousEffects,
                attackingPlayerFocus = turnInfo.attackerFocus,
                attackedPlayerFocus = turnInfo.targetFocus
            }));
        }

        /// <summary>
        /// Each entry overwrites that stat's final value, so if a stat type appears twice the later
        /// entry wins.
        /// </summary>
        private static void ApplyStatChanges(MechInBattle mech, StatChangeInfo[] statChanges) {
            foreach (var statChange in statChanges) {
                mech.mech.MechStats.SetFinalStatValue(statChange.statType, statChange.newValue);
            }
        }

        /// <summary>
        /// Called when a fight ends: clears the final stat overrides and skill effects on both
        /// mechs, then zeroes the crosshair counters.
        /// </summary>
        private static void AfterFightCleanup() {
            ResetStatChanges();
            ResetSkillEffects();
            ResetCrossHairs();
        }

        private static void ResetStatChanges() {
            GameContainer.BattleState.GetPlayerMech().mech.MechStats.UnsetAllFinalStatValues();
            GameContainer.BattleState.GetOpponnentMech().mech.MechStats.UnsetAllFinalStatValues();
        }

        private static void ResetSkillEffects() {
            GameContainer.BattleState.GetPlayerMech().mech.MechEffects.Reset();
            GameContainer.BattleState.GetOpponnentMech().mech.MechEffects.Reset();
        }

        private static void ResetCrossHairs() {
            totalCrossHairs = 0;
            totalCrossHairsHit = 0;
        }

        /// <summary>
        /// Groups the turn's attacks by type and keeps the server's order inside each list. For
        /// example, [RIGHT a, LEFT b, RIGHT c] becomes RIGHT:[a, c] and LEFT:[b]. An empty attack
        /// array gives an empty map.
        /// </summary>
        private static Dictionary<AttackType, List<AttackInfo>> GenerateAttackInfoMap(SM_MECH_FIGHT_TURN turnInfo) {
            var attackInfoMap = new Dictionary<AttackType, List<AttackInfo>>();
            foreach (AttackInfo ai in turnInfo.attackInfo) {
                List<AttackInfo> currentAttack;
                if (attackInfoMap.ContainsKey(ai.attackType)) {
                    currentAttack = attackInfoMap[ai.attackType];
                } else {
                    var newList = new List<AttackInfo>();
                    attackInfoMap[ai.attackType] = newList;
                    currentAttack = newList;
                }
                currentAttack.Add(ai);
            }
            return attackInfoMap;
        }
        
        /// <summary>
        /// isAttacking tells whether the local player is the attacker. The server's end-of-turn
        /// focus values replace both local values, so any earlier local deductions are overwritten.
        /// </summary>
        private void UpdateTurnEndFocus(TurnExecutionParams parameters, bool isAttacking) {
            if (isAttacking) {
                GameContainer.BattleState.PlayerFocus = parameters.attackingPlayerFocus;
                GameContainer.BattleState.OpponentFocus = parameters.attackedPlayerFocus;
            } else {
                GameContainer.BattleState.OpponentFocus = parameters.attackingPlayerFocus;
                GameContainer.BattleState.PlayerFocus = parameters.attackedPlayerFocus;
            }
            battleUIController.UpdatePlayerFocus();
        }

        /// <summary>
        /// The cost is deducted locally from whichever side cast the skill, ahead of the server's
        /// values applied in UpdateTurnEndFocus.
        /// </summary>
        private void UseSkillCostFocus(bool isAttacking, int focusCost) {
            if (isAttacking) {
                GameContainer.BattleState.PlayerFocus -= focusCost;
            } else {
                GameContainer.BattleState.OpponentFocus -= focusCost;
            }
            battleUIController.UpdatePlayerFocus();
        }

        /// <summary>
        /// Waits REQ_NEXT_TURN_DELAY_TIME_S seconds before asking the server for the next turn.
        /// </summary>
        private IEnumerator ReqNextTurnDelayed(bool clearActiveSkill) {
            yield return new WaitForSeconds(REQ_NEXT_TURN_DELAY_TIME_S);
            RequestNextTurn(clearActiveSkill);
        }

        /// <summary>
        /// Plays the effects one after another. Only EXTRA_HIT and DURATION yield time; the other
        /// cases finish within the same frame. The affected mech is resolved from its oid, and
        /// GetAttackingMech maps that oid to the player or opponent side.
        /// </summary>
        private IEnumerator ExecuteSkillEffects(Model.MechParts.Mech effectorMech, EffectResult[] effects) {
            foreach (EffectResult effectResult in effects) {
                StaticData.ActiveSkillTemplate skill = sdl.DATA.ActiveSkillData.SkillList[effectResult.skillId];
                MechInBattle effected = GetAttackingMech(effectResult.mechOid);

                switch (effectResult.effect) {
                    case EffectType.DMG:
                        battleUIController.SpawnSkillEffectText(effectResult);
                        effected.AddDmg(effectResult.value);
                        effected.mech.Mech3D.Controller.PlayGetHitAnimation(GetHitType(effectorMech, AttackType.RIGHT));
                        break;
                    case EffectType.HEAL:
                        battleUIController.SpawnSkillEffectText(effectResult);
                        // A heal is applied as negative damage.
                        effected.AddDmg(-effectResult.value);
                        break;
                    case EffectType.EXTRA_HIT:

                        float attackAnimationTime = effectorMech.Mech3D.Controller.PlayAttackAnimation(AttackType.RIGHT);
                        float playHitAnimationTime = attackAnimationTime * PLAY_ANIMATION_BEFORE_CUT_TO_HIT_PERCENT;

                        yield return new WaitForSeconds(playHitAnimationTime);
                        battleUIController.SpawnSkillEffectText(effectResult);
                        effected.AddDmg(effectResult.value);
                        effected.mech.Mech3D.Controller.PlayGetHitAnimation(GetHitType(effectorMech, AttackType.RIGHT));

                        yield return new WaitForSeconds(attackAnimationTime - playHitAnimationTime);
                        break;
                    case EffectType.DURATION:

                        // A positive value turns the skill's visual effect on and zero turns it
                        // off; a negative value leaves the visual as it is. The nested effects
                        // then run with the affected mech as effector, and the loop waits for them
                        // to finish.
                        if (effectResult.value >= 0) {
                            bool onOff = effectResult.value > 0;
                            effected.mech.MechEffects.TurnOnOffEffect(skill.VisualEffect, onOff);
                        }

                        yield return monoBehaviourWrapper.StartCoroutine(ExecuteSkillEffects(effected.mech, effectResult.executedEffects));
                        break;
                    case EffectType.FOCUS_DMG:
                        // The affected mech is compared by reference with the player's
                        // MechInBattle to decide whose focus drops.
                        if (effected == GameContainer.BattleState.GetPlayerMech()) {
                            GameContainer.BattleState.PlayerFocus -= effectResult.value;
                        } else {
                            GameContainer.BattleState.OpponentFocus -= effectResult.value;
                        }
                        battleUIController.SpawnSkillEffectText(effectResult);
                        effected.mech.Mech3D.Controller.PlayGetHitAnimation(GetHitType(effectorMech, AttackType.RIGHT));
                        battleUIController.UpdatePlayerFocus();
                        break;
                    case EffectType.KNOCK_BACK:
                        break;
                    default:                        
                        // An unknown effect type throws, which ends this coroutine and any outer
                        // one waiting on it.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private void LaunchAttackedInfoText(MechInBattle attackedMechInBattle, bool hasSuccessAttack, bool isOutOfRange, Model.MechParts.Mech attackingMech, List<AttackInfo> attacks) {
            // The new distance comes only from the last attack in the list. On a change the
            // attacked mech snaps into place (animate is false) before the stored distance is
            // updated, because UpdateMechPosition needs the old value.
            int newDistance = (int)(attacks[attacks.Count - 1].newDistance * DISTANCE_TRANSFORMATION);
            if (newDistance != GameContainer.BattleState.MechFightState.Distance) {
                UpdateMechPosition(attackedMechInBattle.mech.Mech3D, attackingMech.Mech3D, newDistance, GameContainer.BattleState.MechFightState.Distance, false);
                GameContainer.BattleState.MechFightState.Distance = newDistance;
            }

            // The numbering passed to SpawnDamageText starts at 1.
            int i = 1;
            foreach (AttackInfo attack in attacks) {
                battleUIController.SpawnDamageText(attack, i++);
                // A damage text is spawned for every attack, but damage is applied only when the
                // attack succeeded.
                if (hasSuccessAttack) {
                    int dmg = attack.dmg;
                    attackedMechInBattle.AddDmg(dmg);
                }
            }

            // The evade animation plays only for a miss within range; out-of-range misses show no
            // reaction.
            if (!hasSuccessAttack && !isOutOfRange) {
                attackedMechInBattle.mech.Mech3D.Controller.PlayEvadeAnimation();
            }
        }

        private MechGenerator.HitType GetHitType(Model.MechParts.Mech attackingMech, AttackType attackType) {
            // DUAL attacks use the left arm's hit type, just as LEFT attacks do.
            return attackType == AttackType.DUAL || attackType == AttackType.LEFT ? attackingMech.LeftArm.Template.HitType : attackingMech.RightArm.Template.HitType;
        }

        private CameraAnimationController.Side GetCameraActiveTarget(Model.MechParts.Mech mech) {
            return mech == GameContainer.BattleState.GetPlayerMech().mech ? CameraAnimationController.Side.LEFT : CameraAnimationController.Side.RIGHT;
        }

        /// <summary>
        /// deltaDistance is how far the current gap is from the target gap, and its sign picks the
        /// direction. For example, a mech at z 10 facing one at z -10 (gap 20), with newDistance
        /// 12, oldDistance 20 and IsLeftOpponent false, gets delta 8 negated to -8 and moves to z
        /// 2. Returns whatever the controller's MoveToPosition returns.
        /// </summary>
        private float UpdateMechPosition(MechGenerator.Mech3D mechToMove, MechGenerator.Mech3D stationaryMech, int newDistance, int oldDistance, bool animate) {

            Vector3 mechToMovePosition = mechToMove.Position;
            bool isLeftOpponent = mechToMove.IsLeftOpponent();
            float deltaDistance = Mathf.Abs(Vector3.Distance(mechToMovePosition, stationaryMech.Position) - newDistance);

            if (((newDistance < oldDistance) && !isLeftOpponent) || ((newDistance > oldDistance) && isLeftOpponent)) {
                deltaDistance *= -1;  	// Mech needs to move closer
            }

            float newZPosition = mechToMovePosition.z + deltaDistance;
            return mechToMove.Controller.MoveToPosition(newZPosition, animate);
        }

        /// <summary>
        /// The double is truncated before comparing, so 15.9 counts the same as 15.
        /// </summary>
        private bool ShouldMove(double newDistance) {
            int oldDistance = MechFightState.Distance;
            return (int)newDistance != oldDistance;
        }

        /// <summary>
        /// Ends the current turn and immediately tries the next one, which keeps the turn loop
        /// going.
        /// </summary>
        private void TurnFinished() {
            Debug.Log("PvPBattleTurnServer#TurnFinished Called");
            MechFightState.TurnIsDuringExecution = false;
            ExecuteNextTurn();
        }

        /// <summary>
        /// The current requestedSkillIndex is always sent. With clearActiveSkill false the request
        /// is kept, so the same skill index goes out with the next request as well.
        /// </summary>
        private void RequestNextTurn(bool clearActiveSkill) {
            connection.SendPacket(new CM_MECH_FIGHT_NEXT_TURN {
                battleOid = GameContainer.BattleState.ActiveBattleOid,
                useSkillIndex = MechFightState.requestedSkillIndex
            });
            if (clearActiveSkill) {
                MechFightState.requestedSkillIndex = -1;
                MechFightState.RequestedActiveSkill = null;
            }
        }

        private void OnFightFinished() {
            ShowMechDeath();

            // The grade is hits divided by crosshairs shown; for example, 6 hits out of 8 gives
            // 0.75.
            crosshairGrade = (float)totalCrossHairsHit / (float)totalCrossHairs;
            var crossHairGradeMessage = new CM_REPORT_ACCURACY_GRADE() {
                battleOid = GameContainer.BattleState.ActiveBattleOid,
                grade = crosshairGrade
            };
            connection.SendPacket(crossHairGradeMessage);
            Debug.Log("Crosshair Round Grade =  " + crosshairGrade);

            // After DELAY_DEAD_MECH_TIME_MS the task records the opponent's next mech slot, bumps
            // FightNumber and nulls MechFightState. ExecuteNextTurn then has no fight state and
            // can only end the battle. AfterFightCleanup runs right away, before this task does.
            taskManager.AddTask(() => {
                SM_MECH_FIGHT_END fightEndInfo = MechFightState.FightEndInfo;
                // FightFinished is raised only when the opponent has another mech, that is, when
                // opponentNextMech is not -1.
                if (fightEndInfo.opponentNextMech != -1) {
                    ged.FightFinished(fightEndInfo.result, crosshairGrade);
                }
                GameContainer.BattleState.OpponentMechSlot = fightEndInfo.opponentNextMech;
                GameContainer.BattleState.FightNumber++;
                GameContainer.BattleState.MechFightState = null;
                ExecuteNextTurn();
            }, DELAY_DEAD_MECH_TIME_MS);
            AfterFightCleanup();
            
        }

        private void OnBattleFinished() {
            SM_PVP_BATTLE_RESULT battleEndInfo = GameContainer.BattleState.BattleEndInfo;
            // A win resets the lose streak to zero; any other result adds one to it.
            if (battleEndInfo.result == BattleResult.WIN) {
                GameContainer.Player.LoseStreak = 0;
            } else {
                GameContainer.Player.LoseStreak = GameContainer.Player.LoseStreak + 1;
            }
            ged.BattleFinished(battleEndInfo.result, battleEndInfo.rewards, crosshairGrade);
        }

        private void ShowMechDeath() {
            // Whichever mech is not alive is treated as dead; if the player is alive, the opponent
            // is chosen without checking it.
            MechInBattle deadMech = GetDeadMech();
            cameraController.PlayDeathAnimation(GetCameraActiveTarget(deadMech.mech));
            deadMech.mech.Mech3D.Controller.PlayDefeatAnimation();
        }


        private MechFightState MechFightState {
            get { return GameContainer.BattleState.MechFightState; }
        }

        private bool IsEndOfFight {
            get { return MechFightState != null && MechFightState.FightEndInfo != null; }
        }

        private bool IsEndOfBattle {
            get { return GameContainer.BattleState.BattleEndInfo != null; }
        }

        private MechInBattle GetAliveMech() {
            var mech = GameContainer.BattleState.GetPlayerMech();
            if (mech.IsAlive())
                return mech;

            return GameContainer.BattleState.GetOpponnentMech();
        }

        private MechInBattle GetDeadMech() {
            var mech = GameContainer.BattleState.GetPlayerMech();
            if (mech.IsAlive())
                return GameContainer.BattleState.GetOpponnentMech();

            return mech;
        }

        /// <summary>
        /// An oid found among the player's own mechs means the player's side; any other oid means
        /// the opponent's.
        /// </summary>
        private MechInBattle GetAttackingMech(long attackingMechOid) {
            var playerMech = GameContainer.Player.GetMech(attackingMechOid);
            if (playerMech != null)
                return GameContainer.BattleState.GetPlayerMech();
            else 
                return GameContainer.BattleState.GetOpponnentMech();
        }

        private MechInBattle GetAttackedMech(long attackingMechOid) {
            var playerMech = GameContainer.Player.GetMech(attackingMechOid);
            if (playerMech != null)
                return GameContainer.BattleState.GetOpponnentMech();
            else
                return GameContainer.BattleState.GetPlayerMech();
        }

        /// <summary>
        /// Camera and faction shadows are detached first so they don't stay parented to mech
        /// objects that are then hidden or destroyed. With cleanupBattleState false the mechs are
        /// only hidden and the battle state is kept.
        /// </summary>
        public void CleanupBattle(bool cleanupBattleState) {
            if (GameContainer.BattleState != null) {
                cameraController.gameObject.transform.parent = null;
                battleSceneController.GetFactionShadowObject(Model.Galaxy.Faction.FACTION_A).transform.parent = null;
                battleSceneController.GetFactionShadowObject(Model.Galaxy.Faction.FACTION_B).transform.parent = null;

                var playerMech = GameContainer.BattleState.GetPlayerMech();
                // The opponent mech to hide is taken from GetFirstMechToBeCleared, not from
                // GetOpponnentMech.
                var opponentMech = GameContainer.BattleState.GetFirstMechToBeCleared();
                playerMech.mech.Mech3D.SetActive(false);
                opponentMech.mech.Mech3D.SetActive(false);

                if (cleanupBattleState) {
                    foreach (var mechInBattle in GameContainer.BattleState.MatchedOpponentInfo.Mechs) {
                        if (mechInBattle != null) {
                            mechInBattle.mech.Mech3D.Destroy();
                        }
                    }

                    GameContainer.ClearBattleState();
                }
            }
        }
    }
}
