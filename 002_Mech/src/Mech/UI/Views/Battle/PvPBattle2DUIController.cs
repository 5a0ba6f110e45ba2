/*
 * Drives the 2D PvP battle screen. It registers five sub-view controllers, wires the end-screen
 * buttons, and reacts to fight events raised on the injected GlobalEventDispatcher. OnEnabled
 * subscribes four handlers and OnDisabled removes the same four, so events reach this screen only
 * while it is enabled. A new turn slides in the turn panel and updates the round label. A skill
 * cast spawns a popup and, for the player's mech, clears the skill panel's pending state. When a
 * fight or battle ends, the battle group is swapped for the reward group. The crosshair mini-game
 * spawns tappable targets over time in a coroutine and reports hits and total to the caller's
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mech.Battle;
using Mech.Battle.Pvp;
using Mech.Battle.Pvp.TurnService;
using Mech.GameData;
using Mech.Model.Galaxy;
using Mech.Model.MechParts;
using Mech.Network.Packets;
using Mech.SceneControllers;
using Mech.UI.Localization;
using Mech.UI.Views.Common;
using Mech.UI.Views.Misc;
using Mech.Util;
using Toolbox.DependencyInjection;
using Toolbox.Unity;
using UI.View;
using UnityEngine;
using Util.GameObject;
using MechGenerator = Assets.Scripts.Mech.MechGenerator;

namespace Mech.UI.Views.Battle 
{
    public class PvPBattle2DUIController : ViewController
    {
        /// <summary>
        /// Alpha the unfocused mech info panel fades to; the focused panel goes back to full 1.0.
        /// </summary>
        private const float MENU_ALPHA_LEVEL = 0.33f;
        private const float ALPHA_ANIMATION_DURATION = 1.0f;
        private const float SKILL_ANIMATION_DURATION = 0.25f;
        /// <summary>
        /// Seconds the bonus group stays visible before HideMechAbilityBonusInfo turns it off.
        /// </summary>
        private const float SECONDS_TO_SHOW_ABILITY_INFO = 4;
        /// <summary>
        /// Matches the four grp_ability_info views collected in OnEnabled, and bounds both the fill
        /// loop and the hide loop in ShowMechAbilityBonusInfo.
        /// </summary>
        private const int MAX_ABILITY_BONUS_COUNT = 4;
        /// <summary>
        /// Stagger per damage popup: SpawnDamageText with index 3 waits 0.3 seconds before showing
        /// its popup.
        /// </summary>
        private const float DELAY_BETWEEN_EACH_DAMAGE_POPUP = 0.1f;

        [Inject]
        private GalacticWarService galacticWarService;
        [Inject]
        private MechScenesManager mechScenesManager;
        [Inject]
        private MonoBehaviourWrapper monoBehaviourWrapper;
        [Inject]
        private GlobalEventDispatcher ged;

        [Inject]
        private PlanetStatus2DUIController planetStatusController;
        [Inject]
        private MechInfo2DUIController enemyMechInfoController;
        [Inject]
        private MechInfo2DUIController playerMechInfoController;
        [Inject]
        private SkillPanel.SkillPanelViewController skillPanelViewController;
        [Inject]
        private RewardsSubViewController rewardsController;
        [Inject]
        private ViewControllerFactory viewControllerFactory;
        [Inject]
        private PvPBattleTurnService pvpBattleTurnService;
        [Inject]
        private Toolbox.Util.TaskManager taskManager;
        [Inject]
        private Facebook.FacebookService facebookService;
        
        
        
        /// <summary>
        /// Found in OnEnabled among the view's children. It supplies spawn counts, positions,
        /// timings and the crosshair objects used by the crosshair game.
        /// </summary>
        private CrosshairSettings crosshairSettings;

        // ability bonus info
        private UIView[] AbilityBonusInfoViews;

        public override string ViewFilePath 
    {
            get {
                return "Battle/PvPBattleUI2D";
    }
        }

        /// <summary>
        /// Binds each injected sub-controller to its named element in this view. The enemy and
        /// player info controllers have the same type and are told apart only by the element they
        /// are registered to.
        /// </summary>
        protected override void InitializeController() 
    { 
            base.InitializeController();
            RegisterSubViewController(planetStatusController, PvPBattleUI2DElement.grp_planet_status);
            RegisterSubViewController(enemyMechInfoController, PvPBattleUI2DElement.subview_enemy_info);
            RegisterSubViewController(playerMechInfoController, PvPBattleUI2DElement.subview_player_info);
            RegisterSubViewController(skillPanelViewController, PvPBattleUI2DElement.subview_skill_panel);
            RegisterSubViewController(rewardsController, PvPBattleUI2DElement.grp_rewards);

    }

        /// <summary>
        /// Focuses the player panel.
        /// </summary>
        /// <param name="focus">If set to
        /// <c>true</c> then the player's probes are highlighted. Pass <c>false</c> to focus the enemy's probes.</param>
        public void FocusOnPlayerPanel(bool focus)
        {
            TweenAlpha enemyAlphaTween;
            TweenAlpha playerAlphaTween;
            if (focus)
            {
                enemyAlphaTween = TweenAlpha.Begin(UIView.GetSubView(PvPBattleUI2DElement.subview_enemy_info).gameObject, ALPHA_ANIMATION_DURATION, MENU_ALPHA_LEVEL);
                playerAlphaTween = TweenAlpha.Begin(UIView.GetSubView(PvPBattleUI2DElement.subview_player_info).gameObject, ALPHA_ANIMATION_DURATION, 1.0f);
            }
            else
            {
                enemyAlphaTween = TweenAlpha.Begin(UIView.GetSubView(PvPBattleUI2DElement.subview_enemy_info).gameObject, ALPHA_ANIMATION_DURATION, 1.0f);
                playerAlphaTween = TweenAlpha.Begin(UIView.GetSubView(PvPBattleUI2DElement.subview_player_info).gameObject, ALPHA_ANIMATION_DURATION, MENU_ALPHA_LEVEL);
            }
            // Both tween components are destroyed through the task manager after a delay of 1000,
            // once the fade has run; the widgets keep the alpha the tweens set.
            taskManager.AddTask(()=>{
                UnityEngine.Object.Destroy(enemyAlphaTween);
                UnityEngine.Object.Destroy(playerAlphaTween);
            }, 1000);
        }

        protected override void OnEnabled() 
        { 
            base.OnEnabled();
            // Must be found before SpawnRandomCrosshairGame runs, because ExecuteCrosshairGame
            // reads every crosshair setting from it.
            crosshairSettings = UIView.GetComponentInChildren<CrosshairSettings>();	

            // Starts with the reward group hidden; SetupBattleScreen later shows the battle group.
            SetRewardScreenActive(false);
            skillPanelViewController.UpdateUI();

            // Each end-screen button calls CleanupBattle before leaving. Only this one passes
            // false, and it then returns to mech selection for another fight.
            UIView.SetButtonHandler(PvPBattleUI2DElement.btn_go_to_next_battle, a =>
                {
                    pvpBattleTurnService.CleanupBattle(false);
                    mechGame.EnableMechChooseForFightGUI();
                });
            UIView.SetButtonHandler(PvPBattleUI2DElement.btn_continue, a =>
                {
                    pvpBattleTurnService.CleanupBattle(true);
                                    
                    //if there is a planet, we can run battle agian
                    if(GameContainer.Player.SelectedShip.CurrentPlanet != null){
                        galacticWarService.Battle(GameContainer.Player.SelectedShip.UniqueId);
                    }else{//go to galaxy map
                        mechScenesManager.SwitchToGalacticWarScene();
                    }
                    
                });

            UIView.SetButtonHandler(PvPBattleUI2DElement.btn_galaxy_map, a => 
                {
                    pvpBattleTurnService.CleanupBattle(true);
                    mechScenesManager.SwitchToGalacticWarScene();
                });
            UIView.SetButtonHandler(PvPBattleUI2DElement.btn_home, a => 
                {
                    pvpBattleTurnService.CleanupBattle(true);
                    mechScenesManager.SwitchToMainMenuScene();
                });

            // This order is the fill order of ShowMechAbilityBonusInfo: the first part with a
            // passive skill goes into grp_ability_info_1.
            AbilityBonusInfoViews = new UIView[] {
                UIView.GetSubView(PvPBattleUI2DElement.grp_ability_info_1),
                UIView.GetSubView(PvPBattleUI2DElement.grp_ability_info_2),
                UIView.GetSubView(PvPBattleUI2DElement.grp_ability_info_3),
                UIView.GetSubView(PvPBattleUI2DElement.grp_ability_info_4)
            };

            UIView.SetButtonHandler(PvPBattleUI2DElement.btn_brag, a => facebookService.WallPost_BattleVictory());

            // Register for events
            ged.OnFightFinished += OnFightFinished;
            ged.OnBattleFinished += OnBattleFinished;
            ged.OnFightTurnStarted += OnFightTurnStarted;
            ged.OnFightSkillCastResult += OnFightSkillCastResult;
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            // Removes exactly the four handlers added in OnEnabled. A handler added there but not
            // removed here would stay subscribed, be added again on the next enable, and then fire
            // twice.
            ged.OnFightFinished -= OnFightFinished;
            ged.OnBattleFinished -= OnBattleFinished;
            ged.OnFightTurnStarted -= OnFightTurnStarted;
            ged.OnFightSkillCastResult -= OnFightSkillCastResult;
        }

        /// <summary>
        /// Shows up to four passive-skill cards for the mech's equipped parts, in the order
        /// GetEquippedItems returns them. A coroutine run on the MonoBehaviourWrapper then hides
        /// the whole bonus group after SECONDS_TO_SHOW_ABILITY_INFO.
        /// </summary>
        public void ShowMechAbilityBonusInfo(Model.MechParts.Mech mech)
        {
            SetAbilityScreenActive(true);

            // Example: a mech with six equipped parts, two of which have a passive skill, fills
            // slots 0 and 1, and the loop below hides slots 2 and 3.
            int i = 0;
            foreach(MechPart part in mech.GetEquippedItems())
            {
                if (part.PassiveSkillTemplate != null && i < MAX_ABILITY_BONUS_COUNT)
                {
                    // Parts beyond MAX_ABILITY_BONUS_COUNT with passive skills are not shown,
                    // as there are only four slot views.
                    UIView abilityInfoView = AbilityBonusInfoViews[i++];
                    abilityInfoView.gameObject.SetActive(true);
                    abilityInfoView.SetLabel(AbilityInfoElement.lbl_ability_name, part.PassiveSkillTemplate.Name.ToLocalizedString());
                    abilityInfoView.SetLabel(AbilityInfoElement.lbl_ability_description, part.PassiveSkillTemplate.Description.ToLocalizedString());
                    abilityInfoView.SetSprite(AbilityInfoElement.sprt_ability_icon, part.PassiveSkillTemplate.IconName);
                }
            }

            // Hide the rest of the slots that don't have any data (Magic Number 4)
            for (int j = i; j < MAX_ABILITY_BONUS_COUNT; j++)
            {
                AbilityBonusInfoViews[j].gameObject.SetActive(false);
            }

            monoBehaviourWrapper.StartCoroutine(HideMechAbilityBonusInfo());
        }

        /// <summary>
        /// Shows the per-fight result inside the reward group. The end-battle panel is hidden, the
        /// round panel is shown, and the rewards list is set to empty.
        /// </summary>
        public void ShowMechFightResultScreen(MechFightResult result, float crosshairGrade)
        {
            SetRewardScreenActive(true);
            SetBattleScreenActive(false);
            UIView.SetElementActive(PvPBattleUI2DElement.grp_end_battle_result, false);
            UIView.SetElementActive(PvPBattleUI2DElement.grp_end_round_result, true);

            // Accuracy
            var accuracyText = BattleService.ConstructAccuracyRewardString(crosshairGrade);
            
            // Rewards
            rewardsController.SetData(new List<RewardData>());
                                          
            // Set results data
            UIView.SetLabel(PvPBattleUI2DElement.lbl_accuracy_values, accuracyText);
            // Any result other than Victory is shown as a loss.
            UIView.SetLabel(PvPBattleUI2DElement.lbl_round_won_result,
                            result == MechFightResult.Victory 
                            ? LocalizedString.LBL_YOU_WON
                            : LocalizedString.LBL_YOU_LOST);

        }

        /// <summary>
        /// Shows the battle result screen.
        /// </summary>
        /// <param name="grade">The grade of the crosshair game.</param>
        public void ShowBattleResultScreen(RewardInfo[] rewards, BattleResult battleResult, float grade)
        {
            SetRewardScreenActive(true);
            SetBattleScreenActive(false);
            UIView.SetElementActive(PvPBattleUI2DElement.grp_end_round_result, false);
            UIView.SetElementActive(PvPBattleUI2DElement.grp_end_battle_result, true);
            
            // Rewards
            List<RewardData> rewardsData = new List<RewardData>();
            foreach (var reward in rewards) {
                rewardsData.Add(new RewardData(){
                    type = reward.rewardType,
                    amount = reward.rewardAmount
                });
            }
            var accuracyText = BattleService.ConstructAccuracyRewardString(grade);
            rewardsController.SetData(rewardsData);

            // Set results data
            UIView.SetLabel(PvPBattleUI2DElement.lbl_accuracy_values, accuracyText);
            // Only BattleResult.WIN counts as a win; every other value shows the loss text.
            UIView.SetLabel(PvPBattleUI2DElement.lbl_battle_won_result,
                            battleResult == BattleResult.WIN 
                            ? LocalizedString.YOU_WON_THE_BATTLE
                            : LocalizedString.YOU_LOST_THE_BATTLE);

            // Put a brag button on Victory screen
            UIView.ShowElement(PvPBattleUI2DElement.btn_brag, battleResult == BattleResult.WIN && GameContainer.Player.DisplayFacebookElements);
        }

        /// <summary>
        /// Hides the whole bonus group, not the single slots. The next ShowMechAbilityBonusInfo
        /// turns the group back on and refills the slots.
        /// </summary>
        private IEnumerator HideMechAbilityBonusInfo()
        {
            yield return new WaitForSeconds(SECONDS_TO_SHOW_ABILITY_INFO);
            UIView.SetElementActive(PvPBattleUI2DElement.grp_bonus_info, false);
        }

        /// <summary>
        /// Fed with the turn number by OnFightTurnStarted.
        /// </summary>
        public void UpdateRoundInfo(int currentRound)
        {
            UIView.SetLabel(PvPBattleUI2DElement.lbl_round_info, currentRound);
        }

        private void SetRewardScreenActive(bool active)
        {
            UIView.SetElementActive(PvPBattleUI2DElement.grp_reward_info, active);
        }

        private void SetBattleScreenActive(bool active)
        {
            UIView.SetElementActive(PvPBattleUI2DElement.grp_battle_info, active);
        }

        /// <summary>
        /// Sets the player's ability bonus screen to active or not
        /// </summary>
        /// <param name="active">True if displays the player's ability bonus screen</param> 
        public void SetAbilityScreenActive(bool active)
        {
            UIView.SetElementActive(PvPBattleUI2DElement.grp_bonus_info, active);
        }

        /// <summary>
        /// Updates player's focus and max focus UI.
        /// </summary>
        public void UpdatePlayerFocus()
        {
            // The player's max focus comes from the selected ship, while the opponent's comes from
            // the matched opponent info.
            playerMechInfoController.UpdateFocus(GameContainer.BattleState.PlayerFocus, GameContainer.Player.SelectedShip.MaxFocus);
            enemyMechInfoController.UpdateFocus(GameContainer.BattleState.OpponentFocus, GameContainer.BattleState.MatchedOpponentInfo.MaxFocus);
        }

        public void SetupBattleScreen()
        {
            SetRewardScreenActive(false);
            SetBattleScreenActive(true);
                        
            // A player with no side is treated as FACTION_A. The enemy panel is then given that
            // faction's GetOther.
            var playerFaction = GameContainer.Player.GalacticWar.Side;
            if (playerFaction == Faction.NONE) playerFaction = Faction.FACTION_A;
            
            enemyMechInfoController.SetMechInBattle(GameContainer.BattleState.GetOpponnentMech(), 
                playerFaction.GetOther());
            playerMechInfoController.SetMechInBattle(GameContainer.BattleState.GetPlayerMech(), playerFaction);
            
            UpdatePlayerFocus();
        }

        /// <summary>
        /// Each call creates a new popup controller from the factory and enables it; this method
        /// keeps no reference to it.
        /// </summary>
        public void SpawnSkillCastText(SkillUseResult skillResult)
        {
            MechGenerator::SkillCastPopupController skillCastPopupController = viewControllerFactory.CreateViewController<MechGenerator::SkillCastPopupController>();         
            skillCastPopupController.SetSkillInfo(skillResult);
            skillCastPopupController.Enable();
        }

        public void SpawnSkillEffectText(EffectResult effect)
        {
            MechGenerator::SkillEffectPopupController controller = viewControllerFactory.CreateViewController<MechGenerator::SkillEffectPopupController>();
            controller.SetEffectResult(effect);
            controller.Enable();
        }

        /// <summary>
        /// Spawn Random crosshair that calls the callback when the game is completed.
        /// The callback includes 2 integers: The number of hits and the number of crosshair shown. 
        /// </summary>
        /// <param name="onGameCompleted">Callback when the game has already completed, which includes 2 integers: </param>
        public void SpawnRandomCrosshairGame(Action<int, int> onGameCompleted)
        {
            // Starts the game on the wrapper's coroutine runner and returns at once.
            // onGameCompleted fires later, after every spawned crosshair has been hit or has
            // expired.
            monoBehaviourWrapper.StartCoroutine(ExecuteCrosshairGame(onGameCompleted));
        }

        private IEnumerator ExecuteCrosshairGame(Action<int,int> onGameCompleted)
        {
            // Integer Random.Range excludes the maximum: MinCrosshairSpawn 3 and MaxCrosshairSpawn
            // 6 give 3, 4 or 5 crosshairs.
            int crosshairCount = UnityEngine.Random.Range(crosshairSettings.MinCrosshairSpawn, crosshairSettings.MaxCrosshairSpawn);
            List<Vector3> startingPositions = new List<Vector3>();
            // Keys are crosshair hash codes, and an entry marks a crosshair as already hit. Repeat
            // clicks on the same crosshair are ignored, and Count gives the number of hits.
            Dictionary<int, bool> completedMap = new Dictionary<int, bool>();

            // A single shared counter cell. The hit handler and the tween finish handler both
            // increase it, and the wait loop below reads it; the game ends when it reaches
            // crosshairCount.
            int[] completedCount = new int[1]{0};
            for (int i = 0; i < crosshairCount; i++)
            {
                // Passing the earlier positions keeps each new crosshair more than
                // MinSeparationDistance away from the ones already spawned this round.
                Vector3 randomSpawnPosition = GetRandomSpawnPosition(startingPositions);
                GameObject crosshairToSpawn = crosshairSettings.GetAvailableCrosshair();
                startingPositions.Add(randomSpawnPosition);
                crosshairToSpawn.transform.localPosition = randomSpawnPosition;

                // The crosshair shrinks to 1% scale over VisibleDuration, and the end of this
                // tween is its expiry.
                TweenScale tweenScale = TweenScale.Begin(crosshairToSpawn, crosshairSettings.VisibleDuration, Vector3.one * 0.01f);
                UIEventListener.VoidDelegate onCrosshairHit = (GameObject crosshair) =>
                {
                    // Only the first click on a given crosshair counts as a hit and spawns a
                    // damage popup at its position.
                    if (!completedMap.ContainsKey(crosshair.GetHashCode()))
                    {
                        completedMap[crosshair.GetHashCode()] = true;
                        completedCount[0]++;

                        MechGenerator::DamagePopupController popupController = viewControllerFactory.CreateViewController<MechGenerator::DamagePopupController>();
                        popupController.SetCrosshairInfo(crosshair.transform.localPosition, crosshairSettings.transform);
                        popupController.Enable();

                        // After a short task delay, the hit crosshair loses its scale tween,
                        // button sound and button colour, so it stops shrinking and stops reacting
                        // as a button. The null check covers a crosshair already destroyed by
                        // then.
                        taskManager.AddTask(()=>{ 
                            if(crosshair!=null)
                            {
                                UnityEngine.Object.Destroy(crosshair.GetComponent<TweenScale>());
                                UnityEngine.Object.Destroy(crosshair.GetComponent<UIButtonSound>());
                                UnityEngine.Object.Destroy(crosshair.GetComponent<UIButtonColor>());
                            }
                        }, 1);

                        // Uses the expandable as cool popup animation and multiple damage pop-ups from crosshairs
                        foreach(ExpandObject child in crosshair.transform.GetComponentsInChildren<ExpandObject>(true))
                        {
                            child.enabled = true;
                        }
                    }
                };
                // Expiry: unhooks the click handler, destroys the crosshair object and counts it
                // as done.
                tweenScale.onFinished += (tweener) =>
                {
                    UIEventListener.Get(tweener.gameObject).onClick -= onCrosshairHit;
                    UnityEngine.Object.Destroy(tweener.gameObject);
                    completedCount[0]++;
                };
                UIEventListener.Get(crosshairToSpawn).onClick += onCrosshairHit;

                // Spawns are spaced by DelayBetweenSpawn, so earlier crosshairs can be hit or
                // expire while later ones are still appearing.
                yield return new WaitForSeconds(crosshairSettings.DelayBetweenSpawn);
            }

            // Polls once per frame until every crosshair is accounted for.
            while(completedCount[0] < crosshairCount){
                yield return 0;    
            }

            Debug.Log("End of Crosshair Game.  Hit" + completedMap.Count + "/" + crosshairCount);
            // Reports hits first, then the total; for example (2, 5) when two of five crosshairs
            // were hit.
            onGameCompleted(completedMap.Count, crosshairCount);
        }

        /// <summary>
        /// Draws candidate points inside the MinRandPosition to MaxRandPosition rectangle at z 0.
        /// It retries until a point lies farther than MinSeparationDistance from every earlier
        /// position. With an empty list, the first candidate is returned.
        /// </summary>
        private Vector3 GetRandomSpawnPosition(List<Vector3> startingPositions)
        {

            Vector3 randomPosition = Vector3.zero;
            bool moveToNextPosition; 
            do{
                randomPosition = new Vector3(UnityEngine.Random.Range(crosshairSettings.MinRandPosition.x, crosshairSettings.MaxRandPosition.x), UnityEngine.Random.Range(crosshairSettings.MinRandPosition.y, crosshairSettings.MaxRandPosition.y), 0);
                moveToNextPosition = true;
                foreach (Vector3 v in startingPositions)
                {
                    // The assignment records whether this point is far enough from v. The first
                    // earlier position that is too close breaks out with false, which forces a new
                    // candidate.
                    if ((moveToNextPosition = Vector3.Distance(randomPosition, v) > crosshairSettings.MinSeparationDistance))
                        continue;
                    break;
                }
            }while(!moveToNextPosition);
            
            return randomPosition;
        }

        public void SpawnDamageText(AttackInfo attackInfo, int index)
        {
            monoBehaviourWrapper.StartCoroutine(SpawnDelayedDamagePopup(attackInfo, index));
        }

        /// <summary>
        /// The controller is created at once, but its data is set and it is enabled only after the
        /// index-scaled delay, so index 0 shows immediately.
        /// </summary>
        private IEnumerator SpawnDelayedDamagePopup(AttackInfo attackInfo, int index){
            MechGenerator::DamagePopupController crosshairPopup = viewControllerFactory.CreateViewController<MechGenerator::DamagePopupController>();
            yield return new WaitForSeconds(DELAY_BETWEEN_EACH_DAMAGE_POPUP * index);
            crosshairPopup.SetDamageInfo(attackInfo);
            crosshairPopup.Enable();
        }

        #region Show/Hide UI Elements
        private void ShowTurnPanel(bool show)
        {
            // Plays the tween forward to show the turn panel and in reverse to hide it.
            UIView.GetComponent<TweenPosition>(PvPBattleUI2DElement.grp_round_info).Play(show);
        }
        #endregion

        #region Event Handlers
        private void OnFightFinished(MechFightResult result, float crosshairGrade)
        {
            ShowMechFightResultScreen(result, crosshairGrade);
            // The turn panel slides out as the round result screen appears.
            ShowTurnPanel(false);
        }

        private void OnBattleFinished(BattleResult battleResult, RewardInfo[] rewards, float crosshairGrade)
        {
            Debug.Log(" Battle type: " + GameContainer.BattleState.BattleType + " freE? : " + GameContainer.BattleState.BattleType.IsFreePvpType());
            // Free PvP battles skip the result screen: the battle is cleaned up and the game goes
            // straight back to the main menu.
            if (GameContainer.BattleState.BattleType.IsFreePvpType())
            {
                pvpBattleTurnService.CleanupBattle(true);
                mechScenesManager.SwitchToMainMenuScene();
                return;
            }
            
            ShowBattleResultScreen(rewards, battleResult, crosshairGrade);
        }

        private void OnFightTurnStarted(int turnNumber)
        {
            // Only the first turn slides the panel in; later turns only change the round label.
            if (turnNumber == 1) 
            {
                ShowTurnPanel(true);
            }
            UpdateRoundInfo(turnNumber);
        }

        private void OnFightSkillCastResult(MechInBattle mech, SkillUseResult skillUseResult)
        {
            SpawnSkillCastText(skillUseResult);
            
            
            // Compared by reference with the player's mech. Only the player's own cast clears the
            // pending-skill label, which re-enables the skill buttons, and refreshes the focus
            // readouts.
            if (GameContainer.BattleState.GetPlayerMech() == mech)
            {
                skillPanelViewController.ShowSkillUseIndicator(false);
                UpdatePlayerFocus();
            }
        }
           
        #endregion
    }   

}
