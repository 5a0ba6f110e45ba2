/*
 * Requests a battle for one ship. The only field is its long id, read and written as a single
 * long.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class CM_REQUEST_BATTLE : Packet
	{
		public long shipOid;

		#region ReadData & WriteData

		public CM_REQUEST_BATTLE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			shipOid = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteLong(buffer, shipOid);
		}
		
		#endregion
	}
}
