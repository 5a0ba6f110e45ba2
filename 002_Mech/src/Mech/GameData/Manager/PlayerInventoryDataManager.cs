/*
 * Keeps the player's inventory counts keyed by item id. The full inventory packet clears and
 * refills the items, and a single item packet removes, updates or adds one entry based on its new
 * count. No events are raised for any of these changes.
 */
using System.Collections.Generic;
using Mech.Model.Inventory;
using Toolbox.Network.Packets;
using Mech.Network.Packets;

using Toolbox.Network;
using Toolbox.DependencyInjection;

namespace Mech.GameData.Manager {
    public class PlayerInventoryDataManager {
        [Inject]
        private InventoryItemFactory ItemFactory;
        
        [PacketListener]
        private void OnReceivedInventoryInfo(SM_PLAYER_INVENTORY packet) {
            PlayerInventory inventory = GameContainer.Player.PlayerInventory;
            // Clearing first drops items that are absent from the full packet.
            inventory.Items.Clear();
            foreach (InventoryItemInfoPacket info in packet.items) {
                AddItem(inventory, info);
            }
        }

        [PacketListener]
        private void OnReceivedInventoryItemInfo(InventoryItemInfoPacket packet) {
            PlayerInventory inventory = GameContainer.Player.PlayerInventory;
            // A newCount of 0 or below removes the item; for example 3 sets Count to 3 on an
            // existing item in place, or creates a new item if none is stored.
            if (packet.newCount <= 0) {
                inventory.Items.Remove(packet.itemId);
            } else {
                InventoryItem it;
                if (inventory.Items.TryGetValue(packet.itemId, out it)) {
                    it.Count = packet.newCount;
                } else {
                    AddItem(inventory, packet);
                }
            }
        }
        private void AddItem(PlayerInventory inventory, InventoryItemInfoPacket itemInfoPacket) {
            // Assigning by itemId means a repeated id in the full packet keeps the last one.
            inventory.Items[itemInfoPacket.itemId] = ItemFactory.CreateItem(itemInfoPacket);
        }
    }
}
