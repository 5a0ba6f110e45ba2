/*
 * Packet body answering an invite: the requestor's oid followed by an accept flag.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets {
	public class CM_ALLY_INVITE_RESPONSE : Packet {
		
		public long requestorOid;
		public bool accept;
		
		/// <summary>
		/// The long is read before the bool to match the write order; swapping them would misread
		/// both values.
		/// </summary>
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			requestorOid = protocol.ReadLong(buffer);
			accept = protocol.ReadBool(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, requestorOid);
			protocol.WriteBool(buffer, accept);
		}
		
	}

}
