/*
 * Serializes one player's ranking entry; SM_RANKING embeds one as yourRanking and a counted list
 * of them as ranking.
 */
namespace Mech.Network.Packets {
	using Mech.Model.Galaxy;
	
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class RankingInfo : Packet {
		
		public long playerOid;
		
		public string playerName;
		
		public int winstreak;
		
		public int ranking;
		
		public int points;
		
		/// <summary>
		/// The faction is written as a single byte, so its values must stay within 0 to 255.
		/// </summary>
		public Faction side;
		
		public long facebookUserId;
		
		public RankingInfo() {
		}
		
		/// <summary>
		/// The wire order is long, string, three ints, an enum byte, then a long. Changing either
		/// method without the other breaks the pairing between them.
		/// </summary>
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.playerOid = protocol.ReadLong(buffer);
			this.playerName = protocol.ReadString(buffer);
			this.winstreak = protocol.ReadInt(buffer);
			this.ranking = protocol.ReadInt(buffer);
			this.points = protocol.ReadInt(buffer);
			this.side = ((Faction)(protocol.ReadEnum(buffer, typeof(Faction))));
			this.facebookUserId = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, this.playerOid);
			protocol.WriteString(buffer, this.playerName);
			protocol.WriteInt(buffer, this.winstreak);
			protocol.WriteInt(buffer, this.ranking);
			protocol.WriteInt(buffer, this.points);
			protocol.WriteByte(buffer, ((byte)(this.side)));
			protocol.WriteLong(buffer, this.facebookUserId);
		}
	}
}
