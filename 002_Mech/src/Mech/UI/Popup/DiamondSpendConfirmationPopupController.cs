/*
 * Asks the player to confirm spending diamonds on something. `SetValues` must be called before the
 * popup is enabled, because `OnEnabled` reads cost and label straight from the fields. On
 * continue, the popup closes and the player's diamonds are checked against the cost. If they are
 * short, the diamond store opens with the stored initiator. Otherwise the caller's action runs.
 */
using Mech.Analytics;
using Mech.GameData;
using Mech.UI.Localization;
using Mech.UI.Views;
using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;
using UI.View;
using System;

namespace Mech.UI.Popup
{
	public class DiamondSpendConfirmationPopupController : PopupController
	{
        private int cost;
        private LocalizedString purchaseType;
        /// <summary>
        /// Invoked only when the player can afford the cost. It is called without a null check.
        /// </summary>
        private Action confirmAction;
        /// <summary>
        /// Passed on to the store popup so it knows which flow sent the player there.
        /// </summary>
        private DiamondPurchaseInitiator purchaseInitiator;

        [Inject]
        private MechPopupService mechPopupService;

		public DiamondSpendConfirmationPopupController ()
		{
		}

        public void SetValues(int cost, LocalizedString purchaseType, DiamondPurchaseInitiator purchaseInitiator, Action confirmAction)
        {
            this.cost = cost;
            this.purchaseType = purchaseType;
            this.purchaseInitiator = purchaseInitiator;
            this.confirmAction = confirmAction;
        }

        public override string ViewFilePath
        {
            get
            {
                return "Popups/DiamondSpendConfirmationPopup";
            }
        }

        protected override void OnEnabled()
        {
            UIView.SetButtonHandler(DiamondSpendConfirmPopupElement.btn_cancel, (element) =>
            {
                Destroy();
            });

            UIView.SetButtonHandler(DiamondSpendConfirmPopupElement.btn_continue, (element) =>
            {
                Destroy();

                // A balance equal to the cost counts as enough. With 50 diamonds, a cost of 50
                // runs the action and a cost of 51 opens the store.
                if (GameContainer.Player.Diamonds < cost)
                {
                    mechPopupService.DisplayDiamondPurchasePopup(purchaseInitiator);
                }
                else
                {
                    confirmAction();
                }
            });

            UpdateUI();
        }

		private void UpdateUI ()
		{
            UIView.SetLabel(DiamondSpendConfirmPopupElement.lbl_cost, cost);
            UIView.SetLabel(DiamondSpendConfirmPopupElement.lbl_purchase_type, purchaseType);
		}
	}
}
