/*
 * Describes a proposed opponent: how many times another match was sought, the opponent's name, a
 * long user id, ranking points, ranking, maximum focus, then a list of the opponent's mechs and a
 * list of rewards. Scalars come first, then each list as a short count followed by its elements.
 * Read and write follow one sequence, so the mech list must always precede the reward list.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class MatchInfoPacket : Packet
	{
		public int findAnotherMatchCount;
		public string opponentName;
		public long facebookUserId;
		public int rankingPoints;
		public int ranking;
		public int maxFocus;
		public OpponentMechInfoPacket[] mechs;
		public RewardInfo[] rewards;

		#region ReadData & WriteData

		public MatchInfoPacket()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			findAnotherMatchCount = protocol.ReadInt(buffer);
			opponentName = protocol.ReadString(buffer);
			facebookUserId = protocol.ReadLong(buffer);
			rankingPoints = protocol.ReadInt(buffer);
			ranking = protocol.ReadInt(buffer);
			maxFocus = protocol.ReadInt(buffer);
			// The mech count is read directly from the buffer as a short; each element is then
			// read as a nested packet.
			mechs = new OpponentMechInfoPacket[buffer.getShort()];

			for(int i = 0; i < mechs.Length; i++){
				mechs[i] = protocol.ReadPacket<OpponentMechInfoPacket>(buffer);
			}

			// The reward count can only be read after every mech has been consumed, because mech
			// packets occupy the bytes before it.
			rewards = new RewardInfo[buffer.getShort()];

			for(int i = 0; i < rewards.Length; i++){
				rewards[i] = protocol.ReadPacket<RewardInfo>(buffer);
			}
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteInt(buffer, findAnotherMatchCount);
			protocol.WriteString(buffer, opponentName);
			protocol.WriteLong(buffer, facebookUserId);
			protocol.WriteInt(buffer, rankingPoints);
			protocol.WriteInt(buffer, ranking);
			protocol.WriteInt(buffer, maxFocus);
			// Both mechs and rewards must be non-null arrays here, since their Length is read; an
			// empty array writes a count of 0 and no elements.
			protocol.WriteShort(buffer, mechs.Length);

			for(int i = 0; i < mechs.Length; i++){
				protocol.WritePacket(buffer, mechs[i]);
			}

			protocol.WriteShort(buffer, rewards.Length);

			for(int i = 0; i < rewards.Length; i++){
				protocol.WritePacket(buffer, rewards[i]);
			}
		}
		
		#endregion
	}
}
