/*
 * Carries one ally's summary (oid, name, ship and mech counts, last online time, linked user id)
 * as a packet body; each read takes the next value in sequence, so ReadPacketData and
 * WritePacketData must keep the same field order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets {
	public class AllyInfoPacketData : Packet {
		
		public long playerOid;
		public string playerName;
		public int ships;
		public int mechs;
		public long lastOnlineTime;
		public long facebookUserId;
		
		/// <summary>
		/// ExAllyInfoPacketData calls this after its own fields, so it must consume exactly these
		/// six values.
		/// </summary>
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			playerOid = protocol.ReadLong(buffer);
			playerName = protocol.ReadString(buffer);
			ships = protocol.ReadInt(buffer);
			mechs = protocol.ReadInt(buffer);
			lastOnlineTime = protocol.ReadLong(buffer);
			facebookUserId = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, playerOid);
			protocol.WriteString(buffer, playerName);
			protocol.WriteInt(buffer, ships);
			protocol.WriteInt(buffer, mechs);
			protocol.WriteLong(buffer, lastOnlineTime);
			protocol.WriteLong(buffer, facebookUserId);
		}
	}

}
