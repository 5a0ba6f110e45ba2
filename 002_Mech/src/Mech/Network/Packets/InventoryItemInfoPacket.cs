/*
 * Pairs an item id with a count as two ints; SM_PLAYER_INVENTORY embeds a counted list of these.
 */
namespace Mech.Network.Packets {
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class InventoryItemInfoPacket : Packet {
		
		public int itemId;
		
		/// <summary>
		/// newCount is sent exactly as set; nothing here checks it for negative values.
		/// </summary>
		public int newCount;
		
		public InventoryItemInfoPacket() {
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.itemId = protocol.ReadInt(buffer);
			this.newCount = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteInt(buffer, this.itemId);
			protocol.WriteInt(buffer, this.newCount);
		}
	}
}
