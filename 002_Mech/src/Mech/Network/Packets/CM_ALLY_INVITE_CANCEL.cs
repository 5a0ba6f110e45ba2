/*
 * Packet body carrying one long, the requested player's oid; read and write mirror each other, so
 * the body is exactly that value.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets {
	public class CM_ALLY_INVITE_CANCEL : Packet {
		
		public long requestedOid;
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			requestedOid = protocol.ReadLong(buffer);
		}

		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, requestedOid);
		}
	}

}
