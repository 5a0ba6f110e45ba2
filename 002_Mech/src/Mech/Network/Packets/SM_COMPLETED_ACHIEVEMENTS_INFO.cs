/*
 * Packet body holding a short-prefixed list of CompletedAchievement records, each encoded as its
 * own nested packet after the count.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets {
	public class SM_COMPLETED_ACHIEVEMENTS_INFO : Packet {
		
		public CompletedAchievement[] completedAchievements;
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			// The count is read as a short; a zero count gives an empty array and the loop reads
			// nothing.
			completedAchievements = new CompletedAchievement[buffer.getShort()];
			for(int i = 0; i < completedAchievements.Length; i++) {
				completedAchievements[i] = protocol.ReadPacket<CompletedAchievement>(buffer);
			}
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			// completedAchievements must be non-null here, since its Length is written first.
			protocol.WriteShort(buffer, completedAchievements.Length);
			for(int i = 0; i < completedAchievements.Length; i++) {
				protocol.WritePacket(buffer, completedAchievements[i]);
			}			
		}
	}

}
