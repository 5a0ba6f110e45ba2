/*
 * Drives one row of the credits shop. It draws a vendor entry's icon, its diamond price and its
 * credit count. It enables the purchase button only when the selected ship has room for that many
 * credits. Assigning VendorEntry redraws the row at once, and ship-change events redraw it while
 * the row is enabled. A click hands the current entry to OnPurchaseClicked, which the owning panel
 * sets; the row itself sends nothing.
 */
using System;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.StaticData;
using UI.View;

namespace Mech.UI.Views.DynamicViews
{
    public class CreditsShopEntryDynamicController : DynamicViewController
    {
        [Toolbox.DependencyInjection.Inject] private GlobalEventDispatcher Dispatcher;
        /// <summary>
        /// Invoked with the current entry when purchase is clicked; when no handler is attached the
        /// click does nothing.
        /// </summary>
        public Action<VendorItemTemplate> OnPurchaseClicked;

        private VendorItemTemplate vendorEntry;

        public VendorItemTemplate VendorEntry
        {
            get
            {
                return vendorEntry;
            }

            set
            {
                vendorEntry = value;
                // UpdateUI returns early while no view exists, so the entry can be assigned before
                // the row is enabled; OnEnabled draws it again.
                UpdateUI();
            }
        }

        public override string ViewFilePath
        {
            get { return "Shop/CreditsShopItem"; }
        }

        protected override void OnEnabled()
        {
            UIView.SetButtonHandler(CreditsShopEntry2DUIElement.btn_purchase, (a) =>
            {
                if (OnPurchaseClicked != null)
                {
                    OnPurchaseClicked(vendorEntry);
                }
            });

            Dispatcher.OnShipChanged += OnShipChanged;

            UpdateUI();
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();

            Dispatcher.OnShipChanged -= OnShipChanged;
        }

        private void OnShipChanged(Ship ship)
        {
            UpdateUI();
        }

        public void UpdateUI()
        {
            if (UIView == null || vendorEntry == null)
            {
                return;
            }

            UIView.SetSprite(CreditsShopEntry2DUIElement.sprite_shop_item, GetIconSpriteForType());
            UIView.SetLabel(CreditsShopEntry2DUIElement.lbl_diamond_price, vendorEntry.Price);
            // The custom format groups thousands with the current culture's separator, e.g. 12500
            // shows as 12,500 under an English culture.
            UIView.SetLabel(CreditsShopEntry2DUIElement.lbl_count, vendorEntry.Count.ToString("##,#"));

            bool canBuyThis = CanBuyThisElement();
            // The warning appears only for CREDITS entries that cannot be bought; for every other
            // type CanBuyThisElement returns true, so it stays hidden.
            UIView.ShowElement(CreditsShopEntry2DUIElement.lbl_warn_msg, !canBuyThis && DisplayWarnMsg());
            UIView.SetButtonEnabled(CreditsShopEntry2DUIElement.btn_purchase, canBuyThis);
        }

        private string GetIconSpriteForType()
        {
            switch (vendorEntry.Type)
            {
                case VendorItemType.CREDITS:
                    return "icon_Credit";
                case VendorItemType.BUILD_DRONE:
                    return "drone_icon";
            }

            return string.Empty;
        }

        private bool DisplayWarnMsg()
        {
            return vendorEntry.Type == VendorItemType.CREDITS;
        }

        private bool CanBuyThisElement()
        {
            switch (vendorEntry.Type)
            {
                case VendorItemType.CREDITS:
                    // Example: with 800 free gold storage space and an entry of 1000 credits, the
                    // row is not buyable and its button is disabled.
                    return GameContainer.Player.SelectedShip.SpaceInGoldStorages >= vendorEntry.Count;
            }

            return true;
        }

    }
}
