/*
 * Notifies that an ally entry was added. It writes the list type as one byte, then the ally's full
 * info as a nested packet.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Model.Allies;

namespace Mech.Network.Packets
{
	public class SM_ALLIES_ADD : Packet
	{
		public AlliesType type;
		public ExAllyInfoPacketData ally;

		#region ReadData & WriteData

		public SM_ALLIES_ADD()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			type = (AlliesType)protocol.ReadEnum(buffer, typeof(AlliesType));
			// The nested ally packet takes up the rest of this packet's data, so the type must be
			// read first.
			ally = protocol.ReadPacket<ExAllyInfoPacketData>(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteByte(buffer, (byte) type);
			protocol.WritePacket(buffer, ally);
		}
		
		#endregion
	}
}
