/*
 * Holds a request to create an account. It has the same first five fields, in the same order, as
 * the login request, followed by the player name and a referral identifier string. Write and read
 * walk the seven fields in one shared order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Auth;

namespace Mech.Network.Packets
{
	public class CM_CREATE_ACC : Packet, PreloadingPacket
	{
		public byte timezoneGMT;
		public NetworkPlatform networkPlatform;
		public AuthenticationMethod authMethod;
		public long KongregateUserId;
		public string authenticationToken;
		public string playerName;
		public string referralsIdentifier;

		#region ReadData & WriteData

		public CM_CREATE_ACC()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			timezoneGMT = protocol.ReadByte(buffer);
			networkPlatform = (NetworkPlatform)protocol.ReadEnum(buffer, typeof(NetworkPlatform));
			authMethod = (AuthenticationMethod)protocol.ReadEnum(buffer, typeof(AuthenticationMethod));
			KongregateUserId = protocol.ReadLong(buffer);
			authenticationToken = protocol.ReadString(buffer);
			playerName = protocol.ReadString(buffer);
			referralsIdentifier = protocol.ReadString(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteByte(buffer, timezoneGMT);
			protocol.WriteByte(buffer, (byte)networkPlatform);
			protocol.WriteByte(buffer, (byte)authMethod);
			protocol.WriteLong(buffer, KongregateUserId);
			protocol.WriteString(buffer, authenticationToken);
			// playerName must stay ahead of referralsIdentifier on both sides, since two adjacent
			// strings give no other cue as to which is which.
			protocol.WriteString(buffer, playerName);
			protocol.WriteString(buffer, referralsIdentifier);
		}
		
		#endregion
	}
}
