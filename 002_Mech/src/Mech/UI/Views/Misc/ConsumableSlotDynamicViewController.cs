/*
 * Shows one consumable slot: the item icon, how many of the item the player holds and a selection
 * highlight. Setting the template or enabling the view redraws it. The slot button is enabled only
 * when the count is above zero, and clicks go to OnSlotClicked with this slot.
 */
using System;
using Mech.GameData;
using Mech.StaticData;
using UI.View;

namespace Mech.UI.Views.Misc {
    public class ConsumableSlotDynamicViewController : DynamicViewController {
        public override string ViewFilePath {
            get { return "Misc/ConsumableSlot"; }
        }

        /// <summary>
        /// Optional; the click handler checks it for null before invoking.
        /// </summary>
        public Action<ConsumableSlotDynamicViewController> OnSlotClicked;

        private ConsumableItemTemplate consumableItemTemplate;

        public ConsumableItemTemplate ConsumableItemTemplate {
            get {
                return consumableItemTemplate;
            }
            set {
                consumableItemTemplate = value;
                UpdateUI();
            }
        }

        public void Select(bool select) {
            UIView.ShowElement(PowerUpElement.sprite_selected, select);
        }

        protected override void OnEnabled() {
            base.OnEnabled();
            Select(false);
            UIView.SetButtonHandler(PowerUpElement.btn_slot, element => {
                if (OnSlotClicked != null) {
                    OnSlotClicked(this);
                }
            });
            UpdateUI();
        }

        /// <summary>
        /// Without a template or a view nothing is redrawn, so the label, icon and button keep
        /// their current state.
        /// </summary>
        public void UpdateUI() {
            if (UIView == null || consumableItemTemplate == null) {
                return;
            }

            int itemCount = GetCount();
            UIView.SetLabel(PowerUpElement.lbl_cnt, itemCount);
            UIView.SetSprite(PowerUpElement.sprite_consumable_icon, consumableItemTemplate.Icon);

            UIView.SetButtonEnabled(PowerUpElement.btn_slot, itemCount > 0);
        }

        /// <summary>
        /// Reads the player inventory by the template's ItemId; an item missing from Items counts
        /// as 0, which disables the slot button.
        /// </summary>
        private int GetCount() {
            Model.Inventory.PlayerInventory playerInventory = GameContainer.Player.PlayerInventory;
            if (playerInventory.Items.ContainsKey(consumableItemTemplate.ItemId)) {
                return playerInventory.Items[consumableItemTemplate.ItemId].Count;
            }
            return 0;
        }
    }
}
