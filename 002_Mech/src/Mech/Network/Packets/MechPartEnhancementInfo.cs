/*
 * Carries a part's enhance level and three feeder point values as four ints, read and written in
 * the same order.
 */
namespace Mech.Network.Packets {
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class MechPartEnhancementInfo : Packet {
		
		/// <summary>
		/// No relation between the level and the point fields is checked or computed here; all four
		/// values are sent exactly as set.
		/// </summary>
		public int enhanceLevel;
		
		public int feederPointsTotal;
		
		public int feederPointsForCurrentLevel;
		
		public int feederPointsForNextLevel;
		
		public MechPartEnhancementInfo() {
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.enhanceLevel = protocol.ReadInt(buffer);
			this.feederPointsTotal = protocol.ReadInt(buffer);
			this.feederPointsForCurrentLevel = protocol.ReadInt(buffer);
			this.feederPointsForNextLevel = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteInt(buffer, this.enhanceLevel);
			protocol.WriteInt(buffer, this.feederPointsTotal);
			protocol.WriteInt(buffer, this.feederPointsForCurrentLevel);
			protocol.WriteInt(buffer, this.feederPointsForNextLevel);
		}
	}
}
