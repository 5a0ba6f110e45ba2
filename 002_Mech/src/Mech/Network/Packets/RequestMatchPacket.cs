/*
 * Requests a match of a given type for a ship, with a flag that asks for a different opponent. The
 * enum byte comes first, then the long ship id, then the bool, and both methods follow that order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Battle.Pvp.Matching;

namespace Mech.Network.Packets
{
	public class RequestMatchPacket : Packet
	{
		public MatchType matchType;
		public long shipOid;
		public bool requestNewOpponent;

		#region ReadData & WriteData

		public RequestMatchPacket()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			matchType = (MatchType)protocol.ReadEnum(buffer, typeof(MatchType));
			shipOid = protocol.ReadLong(buffer);
			// requestNewOpponent is the last field on both sides.
			requestNewOpponent = protocol.ReadBool(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteByte(buffer, (byte)matchType);
			protocol.WriteLong(buffer, shipOid);
			protocol.WriteBool(buffer, requestNewOpponent);
		}
		
		#endregion
	}
}
