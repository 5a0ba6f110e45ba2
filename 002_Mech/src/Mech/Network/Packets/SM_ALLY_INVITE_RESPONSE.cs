/*
 * Returns the outcome of an ally invitation as one enum. It is written as a byte and read back
 * through the protocol's enum reader.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Model.Allies;

namespace Mech.Network.Packets
{
	public class SM_ALLY_INVITE_RESPONSE : Packet
	{
		public AllyInviteResponse response;

		#region ReadData & WriteData

		public SM_ALLY_INVITE_RESPONSE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			// The byte cast used when writing keeps only the low 8 bits, so the response value
			// needs to lie between 0 and 255.
			response = (AllyInviteResponse)protocol.ReadEnum(buffer, typeof(AllyInviteResponse));
				
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteByte(buffer, (byte)response);
		}
		
		#endregion
	}
}
