/*
 * Extends the ally record with a defeated flag and two scores.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets {
	public class ExAllyInfoPacketData : AllyInfoPacketData {

		public bool defeated;
		public int score;
		public int maxScore;
		
		/// <summary>
		/// The three extra fields come first and the base ally fields after, so both read and write
		/// call base last to stay in step.
		/// </summary>
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			defeated = protocol.ReadBool(buffer);
			score = protocol.ReadInt(buffer);
			maxScore = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteBool(buffer, defeated);
			protocol.WriteInt(buffer, score);
			protocol.WriteInt(buffer, maxScore);
			base.WritePacketData(protocol, buffer);
		}
	}

}
