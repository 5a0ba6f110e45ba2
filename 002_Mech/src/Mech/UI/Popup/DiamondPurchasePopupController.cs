/*
 * Shows the diamond pack store. Each pack button closes the popup and then starts a purchase
 * through `PurchaseService` for that pack's product id. The close button just dismisses the popup.
 * The view asset is chosen from the configured network platform, so Kongregate gets its own layout
 * with the same handlers.
 */
using Mech.GameData;
using Mech.Network;
using Mech.Purchase;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;
using UI.View;
using Mech.UI.Views;

namespace Mech.UI.Popup
{
	public class DiamondPurchasePopupController : PopupController
	{
        [Inject]
        private MechPopupService popupService;

        [Inject]
        private PurchaseService purchaseService;

		public DiamondPurchasePopupController ()
		{
		}

        /// <summary>
        /// Any platform other than Kongregate falls through to the default layout.
        /// </summary>
        public override string ViewFilePath
        {
            get
            {
                switch(GameContainer.Config.NetworkPlatform)
                {
                    case NetworkPlatform.KONGREGATE:
                        return "Popups/DiamondPurchaseKongregatePopup";
                    default:
                        return "Popups/DiamondPurchasePopup";
                }
            }
        }

		protected override void OnEnabled ()
		{
			base.OnEnabled ();

            // SetButtonHandlers
            UIView.SetButtonHandler(DiamondPurchasePopupViewElement.btn_close, element =>
            {
                Destroy();
            });
            UIView.SetButtonHandler(DiamondPurchasePopupViewElement.btn_purchase_20, element =>
            {
                OnPurchaseClicked(MobileProductId.DIAMONDS_20);
            });
            UIView.SetButtonHandler(DiamondPurchasePopupViewElement.btn_purchase_50, element =>
            {
                OnPurchaseClicked(MobileProductId.DIAMONDS_50);
            });
            UIView.SetButtonHandler(DiamondPurchasePopupViewElement.btn_purchase_110, element =>
            {
                OnPurchaseClicked(MobileProductId.DIAMONDS_110);
            });
            UIView.SetButtonHandler(DiamondPurchasePopupViewElement.btn_purchase_240, element =>
            {
                OnPurchaseClicked(MobileProductId.DIAMONDS_240);
            });
            UIView.SetButtonHandler(DiamondPurchasePopupViewElement.btn_purchase_700, element =>
            {
                OnPurchaseClicked(MobileProductId.DIAMONDS_700);
            });
            UIView.SetButtonHandler(DiamondPurchasePopupViewElement.btn_purchase_1500, element =>
            {
                OnPurchaseClicked(MobileProductId.DIAMONDS_1500);
            });

        }

        /// <summary>
        /// The popup is destroyed before the purchase starts. Anything the purchase flow opens
        /// therefore appears without this store still on screen.
        /// </summary>
        private void OnPurchaseClicked(MobileProductId mobileProductId)
        {
            Destroy();
            purchaseService.PurchaseItem(mobileProductId);
        }
	}
}
