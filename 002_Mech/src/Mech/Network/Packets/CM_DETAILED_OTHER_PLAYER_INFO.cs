/*
 * Packet body carrying one player oid as a long, the only value either ReadPacketData or
 * WritePacketData touches.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets {
	public class CM_DETAILED_OTHER_PLAYER_INFO : Packet {
		
		public long playerOid;
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			playerOid = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, playerOid);
		}
		
	}

}
