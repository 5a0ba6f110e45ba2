/*
 * Tells the player they have joined the galactic war. It shows the icon of the faction side they
 * are on and offers a close button plus a button that swaps this popup for the war rewards popup.
 */
using Mech.GameData;
using Mech.Model.Galaxy;
using Mech.UI.Views;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;
using UI.View;

namespace Mech.UI.Popup
{
	public class JoinedWarPopupController : PopupController
	{
        [Inject]
        private MechPopupService popupService;

		public JoinedWarPopupController ()
		{

		}

        public override string ViewFilePath
        {
            get
            {
                return "Popups/JoinedWarPopup";
            }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            UIView.SetButtonHandler(JoinedWarPopupElement.btn_close, a =>
            {
                Destroy();
            });

            UIView.SetButtonHandler(JoinedWarPopupElement.btn_war_rewards, a =>
            {
                OnShowRewardsClicked();
            });

            UpdateUI();
        }

        private void UpdateUI()
        {
            // The side is read from the player's galactic war state at enable time, and the icon
            // is not refreshed later.
            UIView.SetSprite(JoinedWarPopupElement.sprite_faction_icon, FactionMethods.GetFactionIcon(GameContainer.Player.GalacticWar.Side));
        }

        private void OnShowRewardsClicked()
        {
            // Closing first means the rewards popup replaces this one rather than stacking on top
            // of it.
            Destroy();
            popupService.DisplayWarRewardsInfoPopup();
        }
	}
}
