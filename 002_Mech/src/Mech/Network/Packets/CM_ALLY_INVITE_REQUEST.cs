/*
 * Packet body that names one user by string; the body is only that string, encoded and decoded
 * through the Protocol string methods on both sides.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets {

	public class CM_ALLY_INVITE_REQUEST : Packet {
		
		public String userName;
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			userName = protocol.ReadString(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteString(buffer, userName);
		}
		
	}

}
