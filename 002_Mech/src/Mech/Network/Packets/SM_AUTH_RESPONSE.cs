/*
 * Returns the result of a login attempt as one enum value. It is written as one byte and read back
 * through the protocol's enum reader.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class SM_AUTH_RESPONSE : Packet
	{
		public AuthResponse authResponse;

		#region ReadData & WriteData

		public SM_AUTH_RESPONSE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			authResponse = (AuthResponse)protocol.ReadEnum(buffer, typeof(AuthResponse));
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			// The cast keeps the low 8 bits, so authResponse needs a value from 0 to 255.
			protocol.WriteByte(buffer, (byte)authResponse);
		}
		
		#endregion
	}
}
