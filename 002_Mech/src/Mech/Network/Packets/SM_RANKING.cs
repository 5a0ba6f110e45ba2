/*
 * Sends the ranking for one planet: the planet id, a single yourRanking entry, and then a counted
 * list of RankingInfo rows.
 */
namespace Mech.Network.Packets {
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class SM_RANKING : Packet {
		
		public int planetId;
		
		public RankingInfo yourRanking;
		
		public RankingInfo[] ranking;
		
		public SM_RANKING() {
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.planetId = protocol.ReadInt(buffer);
			this.yourRanking = protocol.ReadPacket<RankingInfo>(buffer);
			// The list count is read only after the single yourRanking entry, matching the write
			// order; an empty list is sent as a bare count of 0.
			this.ranking = new RankingInfo[buffer.getShort()];
			for (int i = 0; (i < this.ranking.Length); i = (i + 1)) {
				this.ranking[i] = protocol.ReadPacket<RankingInfo>(buffer);
			}
		}
		
		/// <summary>
		/// ranking must be non-null, because its Length is read before any element is written.
		/// </summary>
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteInt(buffer, this.planetId);
			protocol.WritePacket(buffer, this.yourRanking);
			protocol.WriteShort(buffer, this.ranking.Length);
			for (int i = 0; (i < this.ranking.Length); i = (i + 1)) {
				protocol.WritePacket(buffer, this.ranking[i]);
			}
		}
	}
}
