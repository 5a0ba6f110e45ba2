/*
 * Shows one consumable entry in the shop. Assigning VendorEntry resolves the item template from
 * static data and fills the icon, name, description, owned count and price. The purchase button
 * opens a quantity confirm popup, and the chosen count is passed to OnPurchaseClicked. The row
 * refreshes whenever gold storage changes, so the button's enabled state follows the ship's gold.
 */
using System;
using Mech.GameData;
using Mech.Model.Inventory;
using Mech.Model.Ship;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.Util;
using Toolbox.DependencyInjection;
using UI.View;
using UnityEngine;

namespace Mech.UI.Views.MainMenu.Shop
{
    public class ConsumablesShopItemDynamicController : DynamicViewController
    {
        [Inject]
        private StaticDataLoader sdl;
        [Inject] private MechPopupService popupService;
        [Inject] private GlobalEventDispatcher globalEventDispatcher;

        /// <summary>
        /// Set by the owner of the row; it receives the vendor entry and the confirmed quantity.
        /// </summary>
        public Action<VendorItemTemplate, int> OnPurchaseClicked;
        private VendorItemTemplate vendorEntry;
        private ConsumableItemTemplate itemTemplate;

        public VendorItemTemplate VendorEntry
        {
            get { return vendorEntry; }
            set {
                vendorEntry = value;
                // ExtraArg is used as the key into the item list, and the as-cast yields null when
                // that item is not a ConsumableItemTemplate.
                itemTemplate = sdl.DATA.ItemsData.ItemList[vendorEntry.ExtraArg] as ConsumableItemTemplate;
                UpdateUI();
            }
        }

        public override string ViewFilePath
        {
            get { return "Shop/ConsumablesShopPopupItem"; }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            UIView.SetButtonHandler(ConsumablesShopPopupItemElement.btn_purchase, a => {
                // Integer division caps the quantity at what the stored gold covers: 1050 gold at
                // a price of 200 gives 5.
                int maxCnt = GameContainer.Player.SelectedShip.GoldInStorages/vendorEntry.Price;
                popupService.DisplayShopConfirm(1, maxCnt, GetName(), ShopConfirmType.CREDITS, vendorEntry.Price, selectedCount => {
                    // A count of 0, or no listener, means nothing is forwarded.
                    if (selectedCount > 0 && OnPurchaseClicked != null)
                    {
                        OnPurchaseClicked(vendorEntry, selectedCount);
                    }
                });
            });

            globalEventDispatcher.OnGoldStorageChanged += OnGoldStorageChanged;

            UpdateUI();
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            globalEventDispatcher.OnGoldStorageChanged -= OnGoldStorageChanged;
        }

        private void OnGoldStorageChanged(GoldStorage obj)
        {
            UpdateUI();
        }

        public void UpdateUI()
        {
            // The setter can run before the view is loaded, and OnEnabled can run before an entry
            // is set. In either case the later call fills the row.
            if (UIView == null || vendorEntry == null)
            {
                return;
            }
            
            UIView.SetButtonEnabled(ConsumablesShopPopupItemElement.btn_purchase, HasEnoughCredits());
            UIView.SetSprite(ConsumablesShopPopupItemElement.sprite_icon, GetIcon(), false);
            UIView.SetLabel(ConsumablesShopPopupItemElement.lbl_name, GetName());
            UIView.SetLabel(ConsumablesShopPopupItemElement.lbl_description, GetDescription());
            UIView.SetLabel(ConsumablesShopPopupItemElement.lbl_state, GetOwnedCnt());
            // The #,## format adds group separators, so 12500 becomes 12,500.
            UIView.SetLabel(ConsumablesShopPopupItemElement.lbl_build_cost, vendorEntry.Price.ToString("#,##"));
        }

        private string GetIcon()
        {
            return itemTemplate.Icon;
        }

        private LocalizedString GetName()
        {
            return EnumUtil.ToLocalizedString(itemTemplate.LocalizedName);
        }

        private LocalizedString GetDescription()
        {
            return EnumUtil.ToLocalizedString(itemTemplate.Description);
        }

        private int GetOwnedCnt()
        {
            PlayerInventory playerInventory = GameContainer.Player.PlayerInventory;
            // An item with no inventory entry counts as 0 owned.
            return playerInventory.Items.ContainsKey(vendorEntry.ExtraArg) ?  playerInventory.Items[vendorEntry.ExtraArg].Count : 0;
        }

        private bool HasEnoughCredits()
        {
            // Only credit-priced entries are checked against the gold in the ship's storages.
            // Every other price type leaves the button enabled.
            return vendorEntry.PriceType == PriceType.CREDITS ?
                    GameContainer.Player.SelectedShip.GoldInStorages >= vendorEntry.Price :
                    true;
        }
    }
}
