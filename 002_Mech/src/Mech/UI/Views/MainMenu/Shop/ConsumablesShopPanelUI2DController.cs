/*
 * Shows the consumables shop: a list of vendor items of type ITEMS, plus a credits label and bar
 * for the selected ship. On enable it binds the close and add-credits buttons, subscribes to gold
 * storage changes, draws the credit readout and rebuilds the list; on disable it unsubscribes.
 * Each row reports a purchase as an item and a count. Only items priced in credits lead to a
 * CM_VENDOR_BUY packet for the selected ship.
 */
using System;
using System.Collections.Generic;
using Mech.GameData;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Views.MainMenu.Vendor;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using UI.View;

namespace Mech.UI.Views.MainMenu.Shop
{
    public class ConsumablesShopPanelUI2DController : ViewController
    {
        [Inject]
        protected StaticDataLoader sdl;
        [Inject]
        protected ViewControllerFactory viewControllerFactory;
        [Inject]
        protected Connection connection;
        [Inject] private GlobalEventDispatcher Dispatcher;

        //ui list
        private UIListConsumablesShopViewController consumablesList;

        public override string ViewFilePath
        {
            get { return "Shop/ConsumablesShopPanelUI2D"; }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            // The list component is looked up on every enable, so RebuildList works on the current
            // view's list.
            consumablesList = UIView.GetComponent<UIListConsumablesShopViewController>(ConsumablesShopPopupUI2DElement.uilist_shopitems);

            // Close destroys this controller rather than only disabling the panel; add-credits
            // opens the credits shop panel.
            UIView.SetButtonHandler(ConsumablesShopPopupUI2DElement.btn_close, element => Destroy());
            UIView.SetButtonHandler(ConsumablesShopPopupUI2DElement.btn_add_credits, element => mechGame.EnableCreditsShopPanel());

            // Paired with the removal in OnDisabled so a hidden panel stops redrawing on gold
            // changes.
            Dispatcher.OnGoldStorageChanged += OnGoldStorageChanged;

            UpdateUI();
            RebuildList();
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();

            Dispatcher.OnGoldStorageChanged -= OnGoldStorageChanged;
        }

        private void OnGoldStorageChanged(Model.Ship.GoldStorage obj)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            int currentCredits = GameContainer.Player.SelectedShip.GoldInStorages;
            int maxCredits = GameContainer.Player.SelectedShip.GoldStoragesCapacity;

            UIView.SetLabel(ConsumablesShopPopupUI2DElement.lbl_credits, currentCredits, maxCredits);
            // Fraction for the progress bar, e.g. 300 of 1200 credits gives 0.25; the float cast
            // keeps integer division from truncating it to 0.
            UIView.SetValue(ConsumablesShopPopupUI2DElement.pb_credits, (float) currentCredits/maxCredits);
        }

        private void RebuildList()
        {
            // Existing rows are cleared first so repeated enables do not duplicate entries.
            consumablesList.RemoveAllItems();
            List<ConsumablesShopItemDynamicController> itemsToAdd = new List<ConsumablesShopItemDynamicController>();

            foreach (VendorItemTemplate vendorEntry in GetConsumableVendorItems())
            {
                ConsumablesShopItemDynamicController consumablesShopItemDynamicController = viewControllerFactory.CreateViewController<ConsumablesShopItemDynamicController>();
                consumablesShopItemDynamicController.VendorEntry = vendorEntry;
                consumablesShopItemDynamicController.OnPurchaseClicked += OnPurchaseClicked;

                itemsToAdd.Add(consumablesShopItemDynamicController);

            }

            // All rows are added in one call, after each has been created and wired.
            consumablesList.AddItems(itemsToAdd.ToArray());
        }

        private List<VendorItemTemplate> GetConsumableVendorItems()
        {
            List<VendorItemTemplate> validList = new List<VendorItemTemplate>();

            // Rows follow the enumeration order of the vendor item dictionary's values.
            foreach (VendorItemTemplate vendorItemTemplate in sdl.DATA.VendorData.ItemList.Values)
            {
                if (ShouldBeDisplayed(vendorItemTemplate))
                {
                    validList.Add(vendorItemTemplate);
                }
            }
            return validList;
        }

        private bool ShouldBeDisplayed(VendorItemTemplate vendorItemTemplate)
        {
            return vendorItemTemplate.Type == VendorItemType.ITEMS;
        }

        private void OnPurchaseClicked(VendorItemTemplate vendorItemTemplate, int count)
        {
            // Only credit-priced items are sent; any other price type makes the click do nothing.
            switch (vendorItemTemplate.PriceType)
            {
                case PriceType.CREDITS:
                    SendPurchaseRequest(vendorItemTemplate, count);
                    break;
            }
        }

        private void SendPurchaseRequest(VendorItemTemplate vendorItemTemplate, int count)
        {
            // countMultiply carries the quantity chosen in the row, and the request is made for
            // the currently selected ship.
            connection.SendPacket(new CM_VENDOR_BUY
            {
                shipOid = GameContainer.Player.SelectedShip.ShipUniqueId,
                itemId = vendorItemTemplate.Id,
                countMultiply = count
            });
        }

        private bool HasEnoughDiamonds(int diamondPrice)
        {
            return GameContainer.Player.Diamonds >= diamondPrice;
        }
    }
}
