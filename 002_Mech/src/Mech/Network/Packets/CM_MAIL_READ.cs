/*
 * Serializes a list of mail ids as a short count followed by one long per id.
 */
namespace Mech.Network.Packets {
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class CM_MAIL_READ : Packet {
		
		public long[] mailOids;
		
		public CM_MAIL_READ() {
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.mailOids = new long[buffer.getShort()];
			for (int i = 0; (i < this.mailOids.Length); i = (i + 1)) {
				this.mailOids[i] = protocol.ReadLong(buffer);
			}
		}
		
		/// <summary>
		/// mailOids must be non-null here. An empty array writes a count of 0 and nothing else, and
		/// reading that back yields an empty array.
		/// </summary>
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteShort(buffer, this.mailOids.Length);
			for (int i = 0; (i < this.mailOids.Length); i = (i + 1)) {
				protocol.WriteLong(buffer, this.mailOids[i]);
			}
		}
	}
}
