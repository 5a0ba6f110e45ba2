/*
 * Packet body carrying one int achievement id; the body is that single int, read and written the
 * same way.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets {
	public class SM_COMPLETED_ACHIEVEMENT : Packet {
		
		public int achievementId;
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			achievementId = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteInt(buffer, achievementId);
		}
	}

}
