/*
 * Lets the player pick which of their battle mechs fights next against the opponent's current
 * mech, then starts that fight or withdraws from the battle. On enable it wires the four buttons,
 * walks the player's mech slots to land on a usable one, and shows the opponent's mech in the
 * enemy sub-view. Selection state lives in selectedMechIndex, and every change goes through
 * SelectMech, which pushes the chosen mech into the player sub-view and refreshes the battle
 * button and fuel label. Mech and fuel data come from the shared GameContainer battle, player and
 * config state.
 */
using Mech.Battle.Pvp;
using Mech.GameData;
using Mech.SceneControllers;
using Mech.UI.Views.Mech;
using Mech.Config;
using Toolbox.Network.Packets;
using Toolbox.DependencyInjection;
using Mech.UI.Localization;
using Toolbox.UI.Popup;
using ToolboxScripts.UI;
using Mech.UI.Popup;
using UnityEngine;
using Mech.UI.Views;
using UI.View;

namespace Assets.Scripts.Mech.UI.Views.Battle
{
    public class MechChooseForFight2DUIController : ViewController
    {
        [Inject] private MechScenesManager sceneManager;
        [Inject] private PvPBattleService pvpBattleService;
        [Inject] private Mech2DUIController enemyMechDetailsController;
        [Inject] private Mech2DUIController playerMechDetailsController;
        [Inject] private MechPopupService popupService;

        /// <summary>
        /// -1 means nothing is selected yet, and OnBattleClicked starts no fight while it stays -1.
        /// </summary>
        public int selectedMechIndex = -1;
        /// <summary>
        /// Highest slot key; SelectMech wraps past it to 0, and below 0 back to this value.
        /// </summary>
        public int maxMechIndex = 2;

        public override string ViewFilePath
        {
            get { return "Battle/BattleMechSelectionUI2D"; }
        }

        protected override void InitializeController()
        {
            RegisterSubViews();
        }

        private void RegisterSubViews()
        {
            RegisterSubViewController(enemyMechDetailsController, BattleMechSelectionUI2DElement.subview_enemy_mech);
            RegisterSubViewController(playerMechDetailsController, BattleMechSelectionUI2DElement.subview_player_mech);
        }

        protected override void OnEnabled()
        {
            RegisterUIEventHanders();
            // Selection has to come before UpdateUI, because the fuel check there reads YourMechs
            // at selectedMechIndex and needs a key that exists.
            SelectFirstNotDeadMech();
            UpdateUI();
        }

        protected override void OnDisabled()
        {
        }

        private void UpdateUI()
        {     
            UpdateMechSelectionInfo();

            MechInBattle opponentMech = GameContainer.BattleState.GetOpponnentMech();
            enemyMechDetailsController.MechInBattle = opponentMech;
        }

        private void UpdateMechSelectionInfo()
        {
            UIView.SetButtonEnabled(BattleMechSelectionUI2DElement.btn_battle, MayUseSelectedMech());
            UIView.ShowElement(BattleMechSelectionUI2DElement.lbl_fuel_consumption_requirement, HaveToPayFuelForSelectedMech());
        }

        private void RegisterUIEventHanders()
        {
            UIView.SetButtonHandler(BattleMechSelectionUI2DElement.btn_battle, (a) => OnBattleClicked());
            UIView.SetButtonHandler(BattleMechSelectionUI2DElement.btn_withdraw, (a) => OnWithdrawClicked());
            UIView.SetButtonHandler(BattleMechSelectionUI2DElement.btn_next, (a) => OnNextClicked());
            UIView.SetButtonHandler(BattleMechSelectionUI2DElement.btn_previous, (a) => OnPreviousClicked());
        }

        private void OnBattleClicked()
        {
            // Fuel is asked for only when HaveToPayFuelForSelectedMech holds; a shortfall against
            // the configured cost opens the refuel popup instead of starting the fight.
            if (HaveToPayFuelForSelectedMech() && GameContainer.Player.SelectedShip.Fuel < GameContainer.ClientConfig.Get<int>(ClientConfigKey.MECH_FIGHT_COST_FUEL))
            {
                popupService.DisplayRefuelPopup(true);
            }
            else if (selectedMechIndex != -1)
            {
                pvpBattleService.StartMechFight(GameContainer.BattleState.ActiveBattleOid, selectedMechIndex);
            }
        }

        private void OnWithdrawClicked()
        {
            popupService.DisplayConfirmationPopup(
                new LocalizedMessage(LocalizedString.LBL_CONFIRM_WITHDRAW),
                () =>
                {
                    pvpBattleService.WithDraw();
                    // Runs only after the player confirms; the null argument gives the cancel
                    // choice no action.
                    sceneManager.SwitchToMainMenuScene();
                },
                null);
        }

        private void OnNextClicked()
        {
            SelectMech(selectedMechIndex + 1);
        }

        private void OnPreviousClicked()
        {
            // Passes false so that SelectMech steps leftward over missing slots.
            SelectMech(selectedMechIndex - 1, false);
        }

        private void SelectFirstNotDeadMech()
        {
            // Tries slots 0 to 2 in turn and stops at the first alive mech; if none is alive, the
            // last selection stays. Example with keys 0 and 2 and mech 0 dead: i=0 selects 0, then
            // i=1 steps right to 2, which is alive, so the loop stops.
            for (int i = 0; i < 3; i++)
            {
                SelectMech(i);
                if (MayUseSelectedMech())
                    break;
            }
        }

        private void SelectMech(int index, bool toRight = true)
        {
            // Steps over slot keys missing from YourMechs in the given direction and wraps at the
            // ends. Example with keys 0 and 2 and maxMechIndex 2: Previous from 0 tries -1 and
            // wraps to 2. Next from 2 tries 3 and wraps to 0. Next from 0 tries 1, which is
            // missing, and steps on to 2.
            while (!GameContainer.BattleState.YourMechs.ContainsKey(index))
            {
                if (index < 0)
                {
                    index = maxMechIndex;
                }
                else if (index > maxMechIndex)
                {
                    index = 0;
                }
                else if (toRight)
                {
                    index++;
                }
                else
                {
                    index--;
                }
            }

            selectedMechIndex = index;

            playerMechDetailsController.MechInBattle = GameContainer.BattleState.YourMechs[index];
            UpdateMechSelectionInfo();
        }

        private bool MayUseSelectedMech()
        {
            return SelectedMechIsAlive();
        }

        private bool HaveToPayFuelForSelectedMech()
        {
            MechInBattle mech = GameContainer.BattleState.YourMechs[selectedMechIndex];
            // Fuel is owed only from the second fight on, and only for a mech not used before, so
            // sending an already used mech again costs nothing.
            return GameContainer.BattleState.FightNumber > 1 && !mech.Used;
        }

        private bool SelectedMechIsAlive()
        {
            // A slot key that is not present counts as not usable.
            if (GameContainer.BattleState.YourMechs.ContainsKey(selectedMechIndex))
            {
                MechInBattle mech = GameContainer.BattleState.YourMechs[selectedMechIndex];
                return mech.IsAlive();
            }
            return false;
        }

        private bool HaveEnoughFuelForSelectedMech()
        {
            if (GameContainer.BattleState.YourMechs.ContainsKey(selectedMechIndex))
            {
                MechInBattle mech = GameContainer.BattleState.YourMechs[selectedMechIndex];
                return GameContainer.BattleState.FightNumber == 1 || mech.Used ||
                    GameContainer.Player.SelectedShip.Fuel >= GetNewMechUseFuelCost();
            }
            return true;
        }

        private int GetNewMechUseFuelCost()
        {
            return GameContainer.ClientConfig.Get<int>(ClientConfigKey.MECH_FIGHT_COST_FUEL);
        }
    }
}
