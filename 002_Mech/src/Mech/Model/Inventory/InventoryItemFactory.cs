/*
 * Turns an inventory packet into an InventoryItem by looking up the template in the injected
 * static data under the packet's itemId and attaching the packet's newCount.
 */
using Mech.StaticData;
using Toolbox.DependencyInjection;
using Mech.Network.Packets;

namespace Mech.Model.Inventory
{
    public class InventoryItemFactory
    {
        [Inject] private StaticDataLoader staticDataLoader;

        public InventoryItem CreateItem(InventoryItemInfoPacket itemInfoPacket)
        {
            var item = staticDataLoader.DATA.ItemsData.ItemList[itemInfoPacket.itemId];

            return new InventoryItem(item, itemInfoPacket.newCount);
        }
    }
}
