/*
 * Shows the end-of-war result and the player's rank, and returns to the main menu when the player
 * continues. SetValues must run before the popup is enabled, since OnEnabled draws from result and
 * rank. Continue cleans up the battle through the turn service, destroys the popup and then
 * switches scenes, in that order. The brag button posts to the wall and is visible only after a
 * win.
 */
using Mech.Battle.Pvp.TurnService;
using Mech.Facebook;
using Mech.SceneControllers;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Views;
using Toolbox.DependencyInjection;
using Toolbox.Network.Packets;
using Toolbox.UI.Popup;
using UnityEngine;

namespace Mech.UI.Popup
{
    public class WarResultPopupController : PopupController
    {
        [Inject]
        private MechScenesManager sceneManager;
        [Inject]
        private PvPBattleTurnService pvpBattleTurnService;
        [Inject]
        private FacebookService facebookService;


        public enum Result
        {
            WIN,
            LOST,
            TIE
        }

        public override string ViewFilePath
        {
            get { return "Popups/WarResultPopup"; }
        }

        private Result result;
        private int rank;

        public void SetValues(Result result, int rank)
        {
            this.result = result;
            this.rank = rank;
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            UIView.SetButtonHandler(WarResultPopupElement.btn_continue, (element) =>
                {
                    pvpBattleTurnService.CleanupBattle(true);

                    Destroy();
                    sceneManager.SwitchToMainMenuScene();
                }
                 );
            UIView.SetButtonHandler(WarResultPopupElement.btn_brag, (a) =>
                {
                    facebookService.WallPost_GalaxyConquered();
                }
                );
            UpdateUI();
        }

        private void UpdateUI()
        {
            UIView.SetLabel(WarResultPopupElement.lbl_rank, rank);

            // Exactly one of the three result groups is shown, picked by the enum value.
            UIView.ShowElement(WarResultPopupElement.grp_you_won, result == Result.WIN);
            UIView.ShowElement(WarResultPopupElement.grp_you_lost, result == Result.LOST);
            UIView.ShowElement(WarResultPopupElement.grp_you_tie, result == Result.TIE);

            UIView.ShowElement(WarResultPopupElement.btn_brag, result == Result.WIN);
        }
    }
}
