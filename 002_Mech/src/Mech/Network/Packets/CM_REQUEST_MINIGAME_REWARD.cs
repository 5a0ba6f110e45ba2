/*
 * Asks for a minigame reward. It sends the ship's long id followed by an int score, in the same
 * order both ways.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class CM_REQUEST_MINIGAME_REWARD : Packet
	{
		public long shipOid;
		public int score;

		#region ReadData & WriteData

		public CM_REQUEST_MINIGAME_REWARD()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			shipOid = protocol.ReadLong(buffer);
			// The score is sent as an int with no check, so zero or negative values pass through
			// unchanged.
			score = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteLong(buffer, shipOid);
			protocol.WriteInt(buffer, score);
		}
		
		#endregion
	}
}
