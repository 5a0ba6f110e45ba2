/*
 * Mirrors the player's mech-part storage from the server: a full packet replaces capacity and
 * contents, a single item packet adds or replaces one part, an enhancement packet updates a stored
 * part and raises a modified event, and a removal packet deletes one part and raises a removed
 * event.
 */
using System.Collections.Generic;
using Mech.Model.MechParts;
using Toolbox.Network.Packets;
using Mech.Network.Packets;
using Toolbox.Network;
using Toolbox.DependencyInjection;


namespace Mech.GameData.Manager
{
    public class MechPartsDataManager
    {
        [Inject]
        private MechPartFactory mechPartFactory;
        [Inject]
        private GlobalEventDispatcher eventDispatcher;

        [PacketListener]
        private void OnReceivedInventoryInfo(MechPartsInfoPacket inventoryInfoPacket){
			MechPartsStorage storage = GameContainer.Player.MechPartsStorage;
            storage.BaseCapacity = inventoryInfoPacket.baseCapacity;
			// Clearing before refilling drops parts missing from the packet; the full refresh
			// raises no events.
			storage.Items.Clear();
			foreach (MechPartInfoPacket info in inventoryInfoPacket.items) {
				storage.Items [info.itemOid] = mechPartFactory.CreateItem (info);
			}
        }

		[PacketListener]
		private void OnReceivedItemInfoPacket(MechPartInfoPacket itemInfoPacket){
			MechPartsStorage storage = GameContainer.Player.MechPartsStorage;
			// Adds or overwrites the part by itemOid without raising any event.
			storage.Items [itemInfoPacket.itemOid] = mechPartFactory.CreateItem (itemInfoPacket);
		}

        [PacketListener]
        private void OnReceivedItemLevelUpdate(MechPartEnhanceInfoUpdatePacket itemUpdatePacket)
        {
            MechPart part = GameContainer.Player.GetMechPart(itemUpdatePacket.itemOid);
            part.EnhanceInfo = itemUpdatePacket.enhanceInfo;
			eventDispatcher.InventoryItemModified (part);
        }

		[PacketListener]
		private void OnItemRemove(SM_REMOVE_MECH_PART packet){
			GameContainer.Player.MechPartsStorage.Items.Remove (packet.itemOid);
			// The removed event is raised even when the id was not in storage.
			eventDispatcher.InventoryItemRemoved (packet.itemOid);
		}
    }
}
