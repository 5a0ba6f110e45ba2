/*
 * Serializes a counted list of mail ids followed by a single MailRemoveResult code.
 */
namespace Mech.Network.Packets {
	using Mech.Model.Mailbox;
	
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class SM_MAIL_REMOVE : Packet {
		
		public long[] mailOids;
		
		public MailRemoveResult result;
		
		public SM_MAIL_REMOVE() {
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.mailOids = new long[buffer.getShort()];
			for (int i = 0; (i < this.mailOids.Length); i = (i + 1)) {
				this.mailOids[i] = protocol.ReadLong(buffer);
			}
			// The result code comes after the list, so a reader has to consume every listed id
			// first; a count of 3, for example, means three longs come before the code.
			this.result = ((MailRemoveResult)(protocol.ReadEnum(buffer, typeof(MailRemoveResult))));
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteShort(buffer, this.mailOids.Length);
			for (int i = 0; (i < this.mailOids.Length); i = (i + 1)) {
				protocol.WriteLong(buffer, this.mailOids[i]);
			}
			protocol.WriteByte(buffer, ((byte)(this.result)));
		}
	}
}
