/*
 * Holds the player's inventory items keyed by int, enumerated in ascending key order.
 */
using System.Collections.Generic;

namespace Mech.Model.Inventory
{
	public class PlayerInventory
    {
        public SortedDictionary<int, InventoryItem> Items = new SortedDictionary<int, InventoryItem>();

    }
}
