/*
 * Serializes one enhancement request: a ship id, the item being enhanced and a variable-length
 * list of items to sacrifice, read and written in that order.
 */
namespace Mech.Network.Packets {
	using Mech.Model.MechParts;
	
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class CM_ENHANCE_MECH_PART : Packet {
		
		public long shipOid;
		
		public long itemToBeEnhanced;
		
		public long[] itemsToBeSacrificed;
		
		public CM_ENHANCE_MECH_PART() {
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.shipOid = protocol.ReadLong(buffer);
			this.itemToBeEnhanced = protocol.ReadLong(buffer);
			// The sacrifice list is prefixed by its count read as a short; for example, two items
			// arrive as a count of 2 followed by two longs.
			this.itemsToBeSacrificed = new long[buffer.getShort()];
			for (int i = 0; (i < this.itemsToBeSacrificed.Length); i = (i + 1)) {
				this.itemsToBeSacrificed[i] = protocol.ReadLong(buffer);
			}
		}
		
		/// <summary>
		/// Writing reads itemsToBeSacrificed.Length, so the array must be non-null; an empty array
		/// sends only a zero count.
		/// </summary>
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, this.shipOid);
			protocol.WriteLong(buffer, this.itemToBeEnhanced);
			protocol.WriteShort(buffer, this.itemsToBeSacrificed.Length);
			for (int i = 0; (i < this.itemsToBeSacrificed.Length); i = (i + 1)) {
				protocol.WriteLong(buffer, this.itemsToBeSacrificed[i]);
			}
		}
	}
}
