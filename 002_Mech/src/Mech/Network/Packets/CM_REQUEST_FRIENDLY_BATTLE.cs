/*
 * Requests a friendly battle between the player's ship and another player. It holds two long ids
 * followed by a bool flag, and both methods keep that order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class CM_REQUEST_FRIENDLY_BATTLE : Packet
	{
		public long shipOid;
		public long enemyPlayerOid;
		public bool allyCompetition;

		#region ReadData & WriteData

		public CM_REQUEST_FRIENDLY_BATTLE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			shipOid = protocol.ReadLong(buffer);
			enemyPlayerOid = protocol.ReadLong(buffer);
			// The allyCompetition flag is read last, after both long ids.
			allyCompetition = protocol.ReadBool(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteLong(buffer, shipOid);
			protocol.WriteLong(buffer, enemyPlayerOid);
			protocol.WriteBool(buffer, allyCompetition);
		}
		
		#endregion
	}
}
