/*
 * Notifies that a player was removed from one of the ally lists. It carries the list type as one
 * byte and then the player's long id.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Model.Allies;

namespace Mech.Network.Packets
{
	public class SM_ALLIES_REM : Packet
	{
		public AlliesType type;
		public long playerOid;

		#region ReadData & WriteData

		public SM_ALLIES_REM()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			type = (AlliesType)protocol.ReadEnum(buffer, typeof(AlliesType));
			// Only the player's id is sent, not full ally data as in the add packet.
			playerOid = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteByte(buffer, (byte) type);
			protocol.WriteLong(buffer, playerOid);
		}
		
		#endregion
	}
}
