/*
 * A plain holder pairing an item's static template with a count taken from the server.
 */
using Mech.Network.Packets;

namespace Mech.Model.Inventory
{
    public class InventoryItem
    {
        public StaticData.ItemTemplate Template;
        public int Count;

        public InventoryItem(StaticData.ItemTemplate itemTemplate, int newCount)
        {
            Template = itemTemplate;
            Count = newCount;
        }
    }
}
