/*
 * Requests a revenge battle. It carries the ship's long id and then a mail long id, and both
 * methods keep that order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class CM_REQUEST_REVENGE_BATTLE : Packet
	{
		public long shipOid;
		public long mailOid;

		#region ReadData & WriteData

		public CM_REQUEST_REVENGE_BATTLE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			shipOid = protocol.ReadLong(buffer);
			// Both fields are longs, so their order is the only thing that tells them apart in the
			// buffer.
			mailOid = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteLong(buffer, shipOid);
			protocol.WriteLong(buffer, mailOid);
		}
		
		#endregion
	}
}
