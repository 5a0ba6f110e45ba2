/*
 * Returns the outcome of account creation: an identifier string, a password string and a result
 * enum. The two strings come before the result byte in both methods.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class SM_CREATE_ACC_RESPONSE : Packet
	{
		public string uniqueIdentifier;
		public string password;
		public AccountCreationResult result;

		#region ReadData & WriteData

		public SM_CREATE_ACC_RESPONSE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			// The identifier and password are read even when the result reports that creation
			// failed, because the layout does not depend on the result.
			uniqueIdentifier = protocol.ReadString(buffer);
			password = protocol.ReadString(buffer);
			result = (AccountCreationResult)protocol.ReadEnum(buffer, typeof(AccountCreationResult));
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteString(buffer, uniqueIdentifier);
			protocol.WriteString(buffer, password);
			// The result goes out as one byte, so its value needs to lie between 0 and 255.
			protocol.WriteByte(buffer, (byte)result);
		}
		
		#endregion
	}
}
