/*
 * Sends the whole inventory as a short count followed by that many nested InventoryItemInfoPacket
 * records.
 */
namespace Mech.Network.Packets {
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class SM_PLAYER_INVENTORY : Packet {
		
		public InventoryItemInfoPacket[] items;
		
		public SM_PLAYER_INVENTORY() {
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.items = new InventoryItemInfoPacket[buffer.getShort()];
			for (int i = 0; (i < this.items.Length); i = (i + 1)) {
				// Each entry goes through ReadPacket, so its layout comes from
				// InventoryItemInfoPacket itself, and changing that class changes this packet's
				// format too.
				this.items[i] = protocol.ReadPacket<InventoryItemInfoPacket>(buffer);
			}
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteShort(buffer, this.items.Length);
			for (int i = 0; (i < this.items.Length); i = (i + 1)) {
				protocol.WritePacket(buffer, this.items[i]);
			}
		}
	}
}
