/*
 * Requests a player-versus-player battle. The match type is written as one byte and the ship's
 * long id follows, so both methods must begin with the enum.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Battle.Pvp.Matching;

namespace Mech.Network.Packets
{
	public class CM_REQUEST_PVP_BATTLE : Packet
	{
		public MatchType matchType;
		public long shipOid;

		#region ReadData & WriteData

		public CM_REQUEST_PVP_BATTLE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			matchType = (MatchType)protocol.ReadEnum(buffer, typeof(MatchType));
			shipOid = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			// The cast to byte keeps only the low 8 bits, so matchType needs a value from 0 to
			// 255.
			protocol.WriteByte(buffer, (byte)matchType);
			protocol.WriteLong(buffer, shipOid);
		}
		
		#endregion
	}
}
