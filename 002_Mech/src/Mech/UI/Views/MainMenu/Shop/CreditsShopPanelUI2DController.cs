/*
 * Runs the credits shop, where credits for the selected ship are bought with diamonds. It lists
 * every vendor item of type CREDITS as a CreditsShopEntryDynamicController row. It shows the
 * ship's credits, its storage fill and the player's diamonds, and redraws on gold storage or
 * player changes while enabled. A row click checks the diamond balance: with enough diamonds a
 * spend confirmation appears, and confirming sends a CM_VENDOR_BUY for one unit; otherwise the
 * diamond purchase popup opens. Failed purchase results are reported in an error popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mech.Analytics;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.UI.Views.DynamicViews;
using Mech.UI.Views.MainMenu.Vendor;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using UI.View;

namespace Mech.UI.Views.MainMenu.Shop
{
    public class CreditsShopPanelUI2DController : ViewController
    {
        [Inject]
        protected StaticDataLoader sdl;
        [Inject]
        protected ViewControllerFactory viewControllerFactory;
        [Inject]
        protected Connection connection;
        [Inject] private GlobalEventDispatcher Dispatcher;
        [Inject] private MechPopupService popupService;

        //ui list
        private UIListCreditsShopViewController vendorList;

        public override string ViewFilePath
        {
            get { return "Shop/CreditsShopPanelUI2D"; }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            vendorList = UIView.GetComponent<UIListCreditsShopViewController>(CreditsShopPanelUI2DElement.uilist_shopitems);

            // Close disables this panel through the game object instead of destroying the
            // controller.
            UIView.SetButtonHandler(CreditsShopPanelUI2DElement.btn_close, element => mechGame.DisablePanel<CreditsShopPanelUI2DController>());
            UIView.SetButtonHandler(CreditsShopPanelUI2DElement.btn_add_diamonds, element => popupService.DisplayDiamondPurchasePopup(DiamondPurchaseInitiator.VENDOR));

            // Handlers are added here and removed in OnDisabled, keeping the two lists in step.
            RegisterDispatcherEventHandlers();

            // RebuildList clears old rows first, so re-enabling never stacks a second copy of the
            // list.
            RebuildList();
            UpdateUI();
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();

            UnRegisterDispatcherEventHandlers();
        }

        private void UpdateUI()
        {
            int currentCredits = GameContainer.Player.SelectedShip.GoldInStorages;
            int maxCredits = GameContainer.Player.SelectedShip.GoldStoragesCapacity;

            UIView.SetLabel(CreditsShopPanelUI2DElement.lbl_credits, currentCredits, maxCredits);
            // The float cast keeps the bar value fractional, e.g. 450 of 900 credits gives 0.5.
            UIView.SetValue(CreditsShopPanelUI2DElement.pb_credits, (float) currentCredits/maxCredits);
            UIView.SetLabel(CreditsShopPanelUI2DElement.lbl_diamond_count, GameContainer.Player.Diamonds);
        }

        private void OnPurchaseClicked(VendorItemTemplate vendorItemTemplate)
        {
            // Example: a price of 50 with 40 diamonds fails the check and opens the diamond
            // purchase popup instead of a confirmation.
            if (HasEnoughDiamonds(vendorItemTemplate.Price))
            {
                // TITLE_VENDOR is the fallback name when the type is neither CREDITS nor
                // BUILD_DRONE.
                LocalizedString localizedString = LocalizedString.TITLE_VENDOR;

                switch (vendorItemTemplate.Type)
                {

                    case VendorItemType.CREDITS:
                        localizedString = LocalizedString.COMMON_CREDITS;
                        break;
                    case VendorItemType.BUILD_DRONE:
                        localizedString = LocalizedString.COMMON_DRONE;
                        break;
                }

                // The packet is sent only from the confirm callback; the lambda captures
                // vendorItemTemplate and reads the selected ship at the moment of confirmation.
                popupService.DisplayDiamondSpendConfirm(vendorItemTemplate.Price, localizedString, DiamondPurchaseInitiator.VENDOR, ()=> connection.SendPacket(new CM_VENDOR_BUY
                {
                    shipOid = GameContainer.Player.SelectedShip.ShipUniqueId,
                    itemId = vendorItemTemplate.Id,
                    countMultiply = 1
                }));
            }
            else
            {
                popupService.DisplayDiamondPurchasePopup(DiamondPurchaseInitiator.VENDOR);
            }
        }

        private void RegisterDispatcherEventHandlers()
        {
            Dispatcher.OnGoldStorageChanged += OnGoldStorageChanged;
            // UpdateUI fits the parameterless event directly; removing the same method group in
            // UnRegisterDispatcherEventHandlers detaches it.
            Dispatcher.OnPlayerChanged += UpdateUI;
        }

        private void UnRegisterDispatcherEventHandlers()
        {
            Dispatcher.OnGoldStorageChanged -= OnGoldStorageChanged;
            Dispatcher.OnPlayerChanged -= UpdateUI;
        }

        private void OnGoldStorageChanged(GoldStorage obj)
        {
            UpdateUI();
        }

        private void RebuildList()
        {
            vendorList.RemoveAllItems();
            List<CreditsShopEntryDynamicController> itemsToAdd = new List<CreditsShopEntryDynamicController>();

            foreach (VendorItemTemplate vendorEntry in GetValidVendorEntries())
            {
                CreditsShopEntryDynamicController creditsShopEntryDynamicController = viewControllerFactory.CreateViewController<CreditsShopEntryDynamicController>();
                creditsShopEntryDynamicController.VendorEntry = vendorEntry;
                // Rows report clicks here with their own entry: the row decides whether the
                // credits fit, and this panel decides whether the diamonds suffice.
                creditsShopEntryDynamicController.OnPurchaseClicked += OnPurchaseClicked;

                itemsToAdd.Add(creditsShopEntryDynamicController);
            }

            vendorList.AddItems(itemsToAdd.ToArray());
        }

        private List<VendorItemTemplate> GetValidVendorEntries()
        {
            List<VendorItemTemplate> validList = new List<VendorItemTemplate>();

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
            // Only CREDITS entries are listed; drones are sold in the resources shop panel.
            return vendorItemTemplate.Type == VendorItemType.CREDITS;
        }

        private bool HasEnoughDiamonds(int diamondPrice)
        {
            return GameContainer.Player.Diamonds >= diamondPrice;
        }

        [PacketListener]
        private void On_SM_VENDOR_BUY_RESULT(SM_VENDOR_BUY_RESULT packet)
        {
            // The listener is ignored while the panel is disabled, so only an open credits shop
            // reports failures.
            if (!IsEnabled)
            {
                return;
            }

            if (packet.result != VendorBuyResult.SUCCESS)
            {
                // The result enum value is appended to the message by name.
                popupService.DisplayErrorPopupController("Vendor purchase failed. Reason: " + packet.result);
            }
        }
    }
}
