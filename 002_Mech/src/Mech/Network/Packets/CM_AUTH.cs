/*
 * Holds a client's login request: a time zone byte, the platform, the authentication method, a
 * long user id and three strings for token, identifier and password. Writing emits these seven
 * fields in declaration order and reading consumes them in that same order. Adding or moving a
 * field therefore means changing both methods together.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Auth;

namespace Mech.Network.Packets
{
	public class CM_AUTH : Packet, PreloadingPacket
	{
		public byte timezoneGMT;
		public NetworkPlatform networkPlatform;
		public AuthenticationMethod authMethod;
		public long KongregateUserId;
		public string authenticationToken;
		public string uniqueIdentifier;
		public string password;

		#region ReadData & WriteData

		public CM_AUTH()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			timezoneGMT = protocol.ReadByte(buffer);
			networkPlatform = (NetworkPlatform)protocol.ReadEnum(buffer, typeof(NetworkPlatform));
			authMethod = (AuthenticationMethod)protocol.ReadEnum(buffer, typeof(AuthenticationMethod));
			// The long user id is always read, and always written, even when the chosen method may
			// not use it, so the layout stays fixed.
			KongregateUserId = protocol.ReadLong(buffer);
			authenticationToken = protocol.ReadString(buffer);
			uniqueIdentifier = protocol.ReadString(buffer);
			password = protocol.ReadString(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			// timezoneGMT is an unsigned byte, so the offset it carries cannot be negative as
			// stored.
			protocol.WriteByte(buffer, timezoneGMT);
			protocol.WriteByte(buffer, (byte)networkPlatform);
			protocol.WriteByte(buffer, (byte)authMethod);
			protocol.WriteLong(buffer, KongregateUserId);
			protocol.WriteString(buffer, authenticationToken);
			protocol.WriteString(buffer, uniqueIdentifier);
			protocol.WriteString(buffer, password);
		}
		
		#endregion
	}
}
