/*
 * Asks to withdraw from a player-versus-player battle. It identifies the battle by a single long
 * id.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class CM_REQUEST_WITHDRAW_PVP_BATTLE : Packet
	{
		public long battleOid;

		#region ReadData & WriteData

		public CM_REQUEST_WITHDRAW_PVP_BATTLE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			// The battle id is the packet's only content.
			battleOid = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteLong(buffer, battleOid);
		}
		
		#endregion
	}
}
