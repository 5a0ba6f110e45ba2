/*
 * Carries the server's reply to a match request as one enum value. It is written as one byte and
 * read back through the protocol's enum reader.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Battle.Pvp.Matching;

namespace Mech.Network.Packets
{
	public class MatchResponsePacket : Packet
	{
		public MatchResponse matchResponse;

		#region ReadData & WriteData

		public MatchResponsePacket()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			matchResponse = (MatchResponse)protocol.ReadEnum(buffer, typeof(MatchResponse));
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			// The byte cast keeps only the low 8 bits, so the response value needs to lie between
			// 0 and 255.
			protocol.WriteByte(buffer, (byte)matchResponse);
		}
		
		#endregion
	}
}
