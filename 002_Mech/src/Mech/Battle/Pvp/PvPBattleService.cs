/*
 * Drives the client side of a mech battle from request to result. The public calls StartNpcBattle,
 * StartMechFight and WithDraw send requests to the server. The PacketListener methods handle the
 * replies: they update the shared GameContainer.BattleState, switch scenes and game states, and
 * pass queued turn and end data to PvPBattleTurnService. The usual order is match info or an NPC
 * request, then battle start, then a fight start for each mech, then a stream of turns, a fight
 * end, and finally a battle result. SkillUseResult pairs a skill template with the outcome the
 * server reported.
 */
using System;
using Mech.Analytics;
using Mech.Battle.Pvp.Matching;
using Mech.Battle.Pvp.TurnService;
using Mech.GameData;
using Mech.GameState;
using Mech.Model.MechParts;
using Mech.Network.Packets;
using Mech.SceneControllers;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.UI.Views.Battle;
using Mech.UI.Views.GalacticWar;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.UI;
using Toolbox.Unity;
using ToolboxScripts.UI;
using UnityEngine;


namespace Mech.Battle.Pvp
{
    public class PvPBattleService
    {
        [Inject] private MechFactory mechFactory;
        [Inject] private MechScenesManager scenesManager;
        [Inject] private MechGuiService mechGuiService;
        [Inject] private MechPopupService mechPopupService;
        [Inject] private Connection connection;
        [Inject] private StaticDataLoader sdl;
        [Inject] private MonoBehaviourWrapper monoBehaviourWrapper;
        [Inject] private PvPBattleTurnService turnService;
        [Inject] private MechAnalyticsService mechAnalyticsService;
        [Inject] private GameStateService gameStateService;

        /// <summary>
        /// Holds the callback given to StartNpcBattle; it runs once, after the battle scene has
        /// loaded, and is then cleared.
        /// </summary>
        private Action startBattleCallback;
        /// <summary>
        /// StartMechFight sets this popup and the fight start response destroys it, so that
        /// response expects StartMechFight to have run first.
        /// </summary>
        private BlockingPopupController blockingPopup;

        public void StartNpcBattle(long shipOid, int npcId, Action callback = null)
        {
            // npcId is used directly as an index into the NPC mech list.
            NpcMechTemplate template = sdl.DATA.NpcMechData.MechList[npcId];
            GameContainer.Player.SelectedShip.PendingPvp = true;  
            GameContainer.InitializeBattleState(BattleType.NPC_SKIRMISH);
            // The opponent is built locally from the template, so an NPC battle needs no match
            // info packet.
            GameContainer.BattleState.MatchedOpponentInfo = new MatchedOpponentNpcInfo(mechFactory.CreateMech(template, 0));

            // Storing the callback and sending the request both wait until the matching GUI
            // reports that it is enabled.
            mechGuiService.EnableOpponentMatchingGUI(c =>
            {
                startBattleCallback = callback;
                connection.SendPacket(new CM_REQUEST_NPC_BATTLE {shipOid = shipOid, npcId = npcId});
            });
        }

        public void StartMechFight(long battleOid, int selectedMechIndex)
        {
            blockingPopup = mechPopupService.DisplayBlockingPopup(new LocalizedMessage(LocalizedString.BATTLE_PREPARING));
            // selectedMechIndex must be a valid index into the selected ship's mechs; the index is
            // kept as PlayerMechSlot and the mech's unique id goes to the server.
            long mechOid = GameContainer.Player.SelectedShip.Mechs[selectedMechIndex].MechUniqueId;
            GameContainer.BattleState.PlayerMechSlot = selectedMechIndex;
            connection.SendPacket(new CM_MECH_FIGHT_START {mechOid = mechOid, battleOid = battleOid});
        }

        [PacketListener]
        private void OnReceiveMatchInfo(MatchInfoPacket matchInfoPacket)
        {
            // Opponent mechs are placed by their slot number, so each slot must be 0, 1 or 2; any
            // slot the packet leaves out stays null.
            var mechs = new Model.MechParts.Mech[3];
            foreach (var mechifo in matchInfoPacket.mechs)
            {
                mechs[mechifo.slot] = mechFactory.CreateMech(mechifo);
            }

            GameContainer.BattleState.MatchedOpponentInfo = new MatchedOpponentPlayerInfo(matchInfoPacket, mechs);
            GameContainer.GameStateInfo.CurrentGameState = GameState.GameState.MATCHING;

            // Logs the performance gap as player minus opponent, so ratings of 120 and 100 log 20,
            // and a negative value means the opponent is stronger.
            mechAnalyticsService.LogEncounteredBattle(GameContainer.BattleState.BattleType, GameContainer.Player.SelectedShip.MechsPerformance - GameContainer.BattleState.MatchedOpponentInfo.MechPerformance);
        }

        [PacketListener]
        private void OnStartBattle(SM_PVP_BATTLE_START battleStartPacket)
        {
            GameContainer.Player.SelectedShip.PendingPvp = false;
 
            GameContainer.BattleState.ActiveBattleOid = battleStartPacket.battleOid;
            GameContainer.BattleState.FightNumber = 1;
            GameContainer.BattleState.OpponentMechSlot = battleStartPacket.opponentNextMech;
            
            var playerPlanet = GameContainer.Player.SelectedShip.CurrentPlanet;
            // With no current planet, the scene falls back to environment id 1.
            int planetEnvironmentId = playerPlanet == null ? 1 : playerPlanet.Template.EnvironmentId; 
            // IN_BATTLE is set and the NPC callback runs only after the scene switch completes.
            scenesManager.SwitchToBattleScene(planetEnvironmentId, () =>
            {
                GameContainer.GameStateInfo.CurrentGameState = GameState.GameState.IN_BATTLE;
                if (startBattleCallback != null)
                {
                    startBattleCallback();
                    startBattleCallback = null;
                }
            }); 
        }

        [PacketListener]
        private void OnMechFightStartResponse(SM_MECH_FIGHT_START_RESPONSE packet)
        {
            // Closes the popup opened by StartMechFight before any result is shown.
            blockingPopup.Destroy();
            blockingPopup = null;
            
            switch (packet.result)
            {
                case FightStartResult.OK:
                    mechGuiService.DestroyEnabledUIs();
                    break;
                case FightStartResult.NO_FUEL:
                    mechPopupService.DisplayErrorPopupController("You don't have enough fuel for fight!", null);
                    break;
                case FightStartResult.ERROR:
                    mechPopupService.DisplayErrorPopupController("Error (shouldn't happen)", null);
                    break;
                default:
                    // Any result value not listed here throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        [PacketListener]
        private void On_SM_MECH_FIGHT_START_RESPONSE(SM_MECH_FIGHT_START_RESPONSE packet)
        {
            if (packet.result == FightStartResult.OK)
            {
                GameContainer.BattleState.GetPlayerMech().Used = true;
            }
        }
        
        [PacketListener]
        private void On_SM_MECH_FIGHT_TURN(SM_MECH_FIGHT_TURN packet)
        {
            Debug.LogWarning("Received next turn info !");

            // Turns that belong to any other battle are ignored.
            if (GameContainer.BattleState.ActiveBattleOid == packet.battleOid)
            {
                var battleState = GameContainer.BattleState;

                // A null fight state means this is the first turn: it is queued first and executed
                // only after the battle UI has been set up.
                if (battleState.MechFightState == null)
                {
                    battleState.MechFightState = new MechFightState();
                    GameContainer.BattleState.MechFightState.Turns.Enqueue(packet);
                    mechGuiService.ShowPvpBattleUI(controller =>
                    {
                        controller.SetupBattleScreen();
                        turnService.TryExecuteNewAction();
                    });
                }
                else
                {
                    GameContainer.BattleState.MechFightState.Turns.Enqueue(packet);
                    // Later turns wait in the queue until the fight is initialized, and
                    // TryExecuteNewAction then takes them from the queue.
                    if (GameContainer.BattleState.MechFightState.FightInitialized)
                    {
                        turnService.TryExecuteNewAction();
                    }
                }
            }
        }

        [PacketListener]
        private void On_SM_MECH_FIGHT_END(SM_MECH_FIGHT_END packet)
        {
            Debug.LogWarning("SM_MECH_FIGHT_END: "+packet.opponentNextMech);
            if (GameContainer.BattleState.ActiveBattleOid == packet.battleOid)
            {
                var battleScreen = mechGuiService.TryGetViewController<PvPBattle2DUIController>();
                // Storing the end info and triggering the turn service both wait until the battle
                // screen has loaded.
                battleScreen.ExecuteWhenLoaded((a) =>
                {
                    GameContainer.BattleState.MechFightState.FightEndInfo = packet;
                    turnService.TryExecuteNewAction();
                });
            }
            else
            {
                Debug.LogWarning("Received SM_MECH_FIGHT_END with incorrect battleOid ");
            }
        }

        [PacketListener]
        private void On_SM_PVP_BATTLE_RESULT(SM_PVP_BATTLE_RESULT packet)
        { 
            // The result is logged before the battle oid is checked, so results for other battles
            // are logged as well.
            mechAnalyticsService.LogBattleResult(GameContainer.BattleState.BattleType, packet.result, GameContainer.Player.SelectedShip.MechsPerformance - GameContainer.BattleState.MatchedOpponentInfo.MechPerformance);
            var battleState = GameContainer.BattleState;
            if (battleState.ActiveBattleOid == packet.battleOid)
            {
                // A withdrawal stores no end info and moves straight to MAIN_MENU.
                if (packet.result != BattleResult.WITHDRAW)
                {
                    GameContainer.BattleState.BattleEndInfo = packet; 
                    // If no fight ever started, the battle UI opens only to present the result;
                    // MAIN_MENU is then set inside that callback, and the early return skips the
                    // line below.
                    if (battleState.MechFightState == null)
                    {
                        mechGuiService.ShowPvpBattleUI(controller =>
                        {
                            turnService.TryExecuteNewAction();
                            GameContainer.GameStateInfo.CurrentGameState = GameState.GameState.MAIN_MENU;

                        });
                        return;
                    }
                    else
                    {
                        turnService.TryExecuteNewAction();
                    }
                }
                GameContainer.GameStateInfo.CurrentGameState = GameState.GameState.MAIN_MENU;
            } 
        }

        internal void WithDraw()
        {
            // The battle oid is read before ClearBattleState runs.
            connection.SendPacket(new CM_REQUEST_WITHDRAW_PVP_BATTLE { battleOid = GameContainer.BattleState.ActiveBattleOid });
            GameContainer.ClearBattleState();
        }
    }

    /// <summary>
    /// Pairs an active skill template with the server's use info and exposes its success flag and
    /// effect results.
    /// </summary>
    public class SkillUseResult
    {
        public readonly ActiveSkillTemplate Skill;
        private readonly SkillUseInfo UseInfo;

        public SkillUseResult(ActiveSkillTemplate skill, SkillUseInfo useInfo)
        {
            this.Skill = skill;
            this.UseInfo = useInfo;
        }

        public bool IsSuccess()
        {
            return UseInfo.sucess;
        }

        public EffectResult[] GetEffectResults()
        {
            return UseInfo.effects;
        }
    }
}
