/*
 * Requests a battle against a non-player opponent. It holds the ship's long id and then an int
 * opponent id, and both methods use that order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class CM_REQUEST_NPC_BATTLE : Packet
	{
		public long shipOid;
		public int npcId;

		#region ReadData & WriteData

		public CM_REQUEST_NPC_BATTLE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			shipOid = protocol.ReadLong(buffer);
			// npcId is an int, unlike the long object ids.
			npcId = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteLong(buffer, shipOid);
			protocol.WriteInt(buffer, npcId);
		}
		
		#endregion
	}
}
