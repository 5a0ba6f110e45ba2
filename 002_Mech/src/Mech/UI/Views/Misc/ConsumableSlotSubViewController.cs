/*
 * Shows a consumable slot as a subview, including an empty slot: with no template the count label
 * is hidden and the bg_skill_icon sprite is shown. Otherwise it shows the item icon and the count
 * held in the player inventory. This class never disables the slot button, so clicks reach
 * OnSlotClicked whatever the count. The selection highlight is cleared on each enable.
 */
using System;
using Mech.GameData;
using Toolbox.UI;
using UI.View;

namespace Mech.UI.Views.Misc {

    public class ConsumableSlotSubViewController : SubViewController {
        public Action<ConsumableSlotSubViewController> OnSlotClicked;

        private StaticData.ConsumableItemTemplate consumableItemTemplate;

        public void Select(bool select) {
            UIView.ShowElement(PowerUpElement.sprite_selected, select);
        }

        public StaticData.ConsumableItemTemplate ConsumableItemTemplate {
            get {
                return consumableItemTemplate;
            }
            set {
                consumableItemTemplate = value;
                UpdateUI();
            }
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

        public void UpdateUI() {
            if (UIView != null) {
                // A null template is the empty-slot state, drawn with a background sprite and no
                // count.
                if (consumableItemTemplate == null) {
                    UIView.ShowElement(PowerUpElement.lbl_cnt, false);
                    UIView.SetSprite(PowerUpElement.sprite_consumable_icon, "bg_skill_icon");
                } else {
                    int itemCount = GetCount();

                    UIView.ShowElement(PowerUpElement.lbl_cnt, true);
                    UIView.SetLabel(PowerUpElement.lbl_cnt, itemCount);
                    UIView.SetSprite(PowerUpElement.sprite_consumable_icon, consumableItemTemplate.Icon);
                }
            }
        }

        /// <summary>
        /// An item missing from the inventory counts as 0, so a set template with no items shows a
        /// count of 0.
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
