/*
 * Uses the same counted list of mail ids as the read packet, preceded by one extra long, so the
 * wire order is ship id, then count, then the ids.
 */
namespace Mech.Network.Packets {
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class CM_MAIL_REMOVE : Packet {
		
		public long activeShipOid;
		
		public long[] mailOids;
		
		public CM_MAIL_REMOVE() {
		}
		
		/// <summary>
		/// activeShipOid must be read before the count; reading in any other order would take bytes
		/// of the ship id as the list length.
		/// </summary>
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.activeShipOid = protocol.ReadLong(buffer);
			this.mailOids = new long[buffer.getShort()];
			for (int i = 0; (i < this.mailOids.Length); i = (i + 1)) {
				this.mailOids[i] = protocol.ReadLong(buffer);
			}
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, this.activeShipOid);
			protocol.WriteShort(buffer, this.mailOids.Length);
			for (int i = 0; (i < this.mailOids.Length); i = (i + 1)) {
				protocol.WriteLong(buffer, this.mailOids[i]);
			}
		}
	}
}
