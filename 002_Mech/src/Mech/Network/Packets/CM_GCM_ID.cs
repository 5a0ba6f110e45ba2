/*
 * Serializes one string field, gcmId, as its entire payload, with reading and writing kept
 * symmetrical.
 */
namespace Mech.Network.Packets {
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class CM_GCM_ID : Packet {
		
		public string gcmId;
		
		public CM_GCM_ID() {
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.gcmId = protocol.ReadString(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteString(buffer, this.gcmId);
		}
	}
}
