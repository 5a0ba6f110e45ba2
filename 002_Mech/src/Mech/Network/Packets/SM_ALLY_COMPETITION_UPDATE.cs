/*
 * Updates one player's state in an ally competition. It carries the player's long id, a defeated
 * flag, the current score and the maximum score, always in that order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Model.Allies;

namespace Mech.Network.Packets
{
	public class SM_ALLY_COMPETITION_UPDATE : Packet
	{
		public long playerOid;
		public bool defeated;
		public int score;
		public int maxScore;

		#region ReadData & WriteData

		public SM_ALLY_COMPETITION_UPDATE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			playerOid = protocol.ReadLong(buffer);
			defeated = protocol.ReadBool(buffer);
			// score and maxScore are both ints that sit next to each other, so swapping either the
			// reads or the writes would exchange their values without any error.
			score = protocol.ReadInt(buffer);
			maxScore = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteLong(buffer, playerOid);
			protocol.WriteBool(buffer, defeated);
			protocol.WriteInt(buffer, score);
			protocol.WriteInt(buffer, maxScore);
		}
		
		#endregion
	}
}
