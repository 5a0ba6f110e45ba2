/*
 * One completed-achievement record, an int id then two bool flags, also read and written as a
 * nested element of SM_COMPLETED_ACHIEVEMENTS_INFO.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets {
	public class CompletedAchievement : Packet {
		
		public int achievementId;
		public bool hasBeenNotified;
		public bool bragged;
		
		/// <summary>
		/// Order must match WritePacketData: int id, then hasBeenNotified, then bragged.
		/// </summary>
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			achievementId = protocol.ReadInt(buffer);
			hasBeenNotified = protocol.ReadBool(buffer);
			bragged = protocol.ReadBool(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteInt(buffer, achievementId);
			protocol.WriteBool(buffer, hasBeenNotified);
			protocol.WriteBool(buffer, bragged);
		}
	}

}
