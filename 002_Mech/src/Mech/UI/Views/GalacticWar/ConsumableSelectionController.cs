/*
 * Lets the player choose two consumable power-ups for the currently selected ship. There are two
 * slot subviews. Clicking a slot highlights it, remembers its index, opens the chooser list and
 * fills that list the first time it is opened after each enable. Clicking a list entry writes that
 * item id into the ship's SelectedPowerUps at the remembered index, sends both ids to the server
 * and redraws the slots. OnEnabled must run before the list or slots are used, because it fetches
 * powerUpsList and reads the ship's current choices, while OnDisabled clears the built flag so the
 * list is refilled on the next opening.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Mech.Model.Galaxy;
using MilaDex.Toolbox.Util;
using Mech.GameData;
using Mech.GameData.Manager;
using Mech.Network.Packets;
using Mech.SceneControllers;
using Mech.StaticData;
using Mech.UI.Popup;
using Mech.UI.Views.Common;
using Mech.UI.Views.Leaderboard;
using Mech.UI.Views.MainMenu.Shop;
using Mech.UI.Views.Misc;
using Mech.UI.Views.Misc.Help;
using Mech.Util;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Util;
using UI.View;
using ToolboxScripts.UI;
using UnityEngine;

namespace Mech.UI.Views.GalacticWar {
    public class ConsumableSelectionController : SubViewController {
        [Inject] private ViewControllerFactory viewControllerFactory;
        [Inject] private StaticDataLoader sdl;
        [Inject] private Connection connection;
        [Inject] private ShipDataManager shipDataManager;
        [Inject] private UI.Views.MainMenu.Shop.ConsumablesShopPanelUI2DController consumablesShopController;

        /// <summary>
        /// Looked up on every OnEnabled, so it is null until the first enable and
        /// UpdateAllSlotsView must not run before that.
        /// </summary>
        private UIListConsumablesSlotViewController powerUpsList;
        private ConsumableSlotSubViewController slot1, slot2;

        /// <summary>
        /// Set by RebuildConsumablesList and cleared by OnDisabled, so list entries are created at
        /// most once per enabled period.
        /// </summary>
        private bool consumablesListBuilt;
        /// <summary>
        /// Either 0 or 1, the index into SelectedPowerUps. The entry click handlers read this field
        /// when they fire, so a list built while slot 1 was active still writes to slot 2 after the
        /// player switches slots.
        /// </summary>
        private int selectedSlot;

        protected override void InitializeController() {
            base.InitializeController();

            slot1 = viewControllerFactory.CreateViewController<ConsumableSlotSubViewController>();
            slot2 = viewControllerFactory.CreateViewController<ConsumableSlotSubViewController>();
            RegisterSubViewController(slot1, PowerupSelectorElement.slot_1);
            RegisterSubViewController(slot2, PowerupSelectorElement.slot_2);

            // Indexes 0 and 1 match the array positions that UpdateSelectedPowerUps reads for
            // slot1 and slot2.
            slot1.OnSlotClicked += (controller) => OnSlotSelected(controller, 0);
            slot2.OnSlotClicked += (controller) => OnSlotSelected(controller, 1);

            // When the shop panel closes, owned counts may have changed, so both slots and every
            // list entry of a shown chooser refresh (a hidden one redraws when it is enabled).
            consumablesShopController.OnControllerDisabled += (a) => {
                if (IsEnabled) UpdateAllSlotsView();
            };
        }


        protected override void OnEnabled() {
            base.OnEnabled();

            // Runs before UpdateSelectedPowerUps at the end of this method reads the ship's
            // SelectedPowerUps.
            shipDataManager.SetExistingPowerUps(GameContainer.Player.SelectedShip);

            powerUpsList = this.UIView.GetComponent<UIListConsumablesSlotViewController>(PowerupSelectorElement.uilist_powerups);

            // Handlers are set again on each enable, against the current UIView.
            this.UIView.SetButtonHandler(PowerupSelectorElement.btn_buy_power_ups, (element) => {
                mechGame.EnablePanel<ConsumablesShopPanelUI2DController>(null, null);
            })
                    .SetButtonHandler(PowerupSelectorElement.btn_close_powerup_chooser, (element) => {
                        // Closing removes the highlight from both slots and hides the list.
                        // selectedSlot and the built entries are kept.
                        slot1.Select(false);
                        slot2.Select(false);
                        this.UIView.ShowElement(PowerupSelectorElement.grp_power_up_list, false);
                    });

            // Each enable starts with the chooser closed. It only opens through OnSlotSelected.
            this.UIView.ShowElement(PowerupSelectorElement.grp_power_up_list, false);

            //Show selected powerUps
            UpdateSelectedPowerUps();
        }

        private void UpdateAllSlotsView() {
            slot1.UpdateUI();
            slot2.UpdateUI();

            // The predicate that is always true selects every entry in the list.
            foreach (ConsumableSlotDynamicViewController c in powerUpsList.GetItems((c) => true)) {
                c.UpdateUI();
            }
        }

        protected override void OnDisabled() {
            base.OnDisabled();
            // Forces RebuildConsumablesList to clear and recreate the entries the next time a slot
            // is clicked after re-enabling.
            consumablesListBuilt = false;
        }

        private void UpdateSelectedPowerUps() {
            UpdatePowerUp(GameContainer.Player.SelectedShip.SelectedPowerUps[0], slot1);
            UpdatePowerUp(GameContainer.Player.SelectedShip.SelectedPowerUps[1], slot2);
        }

        /// <summary>
        /// An id that is missing from ItemList, or that belongs to an item that is not a
        /// consumable, leaves the slot with a null template. For example, an unknown id such as -1
        /// clears the slot instead of throwing.
        /// </summary>
        private void UpdatePowerUp(int itemId, ConsumableSlotSubViewController controller) {
            if (sdl.DATA.ItemsData.ItemList.ContainsKey(itemId)) {
                ItemTemplate template = sdl.DATA.ItemsData.ItemList[itemId];
                if (template is ConsumableItemTemplate) {
                    controller.ConsumableItemTemplate = template as ConsumableItemTemplate;
                }
                else {
                    controller.ConsumableItemTemplate = null;
                }

            }
            else {
                controller.ConsumableItemTemplate = null;
            }
        }

        private void RebuildConsumablesList() {
            if (!consumablesListBuilt) {
                consumablesListBuilt = true;
                // Removes entries that were created during an earlier enabled period before the
                // fresh set is added.
                powerUpsList.RemoveAllItems();

                //Load all consumables and add them to the uilist
                List<ConsumableSlotDynamicViewController> list = new List<ConsumableSlotDynamicViewController>();
                foreach (ItemTemplate itemTemplate in sdl.DATA.ItemsData.ItemList.Values) {
                    if (itemTemplate is ConsumableItemTemplate) {
                        ConsumableSlotDynamicViewController controller = viewControllerFactory.CreateViewController<ConsumableSlotDynamicViewController>();
                        controller.ConsumableItemTemplate = itemTemplate as ConsumableItemTemplate;

                        // The packet always carries both array entries. Changing slot 2 also
                        // resends slot 1's current id. The list stays open afterwards.
                        controller.OnSlotClicked += (ConsumableSlotDynamicViewController c) => {
                            //Change selected consumable item
                            GameContainer.Player.SelectedShip.SelectedPowerUps[selectedSlot] = c.ConsumableItemTemplate.ItemId;
                            //Send consumables powerup selection to server

                            connection.SendPacket(new CM_SET_SHIP_EXTRA_SKILLS() {
                                shipOid = GameContainer.Player.SelectedShip.ShipUniqueId,
                                itemId1 = GameContainer.Player.SelectedShip.SelectedPowerUps[0],
                                itemId2 = GameContainer.Player.SelectedShip.SelectedPowerUps[1]
                            });

                            // Redraws both slots from the updated array.
                            UpdateSelectedPowerUps();
                        };

                        list.Add(controller);
                    }
                }
                powerUpsList.AddItems(list.ToArray());
            }
        }

        /// <summary>
        /// The clicked slot gets Select(true) and the other gets Select(false), so at most one slot
        /// is highlighted. The index is stored before the list is shown and built.
        /// </summary>
        private void OnSlotSelected(ConsumableSlotSubViewController subViewController, int slotIndex) {
            slot1.Select(subViewController == slot1);
            slot2.Select(subViewController == slot2);
            selectedSlot = slotIndex;
            this.UIView.ShowElement(PowerupSelectorElement.grp_power_up_list, true);
            RebuildConsumablesList();
        }

    }
}
