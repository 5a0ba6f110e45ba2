/*
 * Packet body holding one long, the oid of the ally to remove; the read and write methods mirror
 * each other.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets {
	public class CM_ALLY_REMOVE : Packet {
		
		public long allyOid;
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			allyOid = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, allyOid);
		}
		
	}

}
