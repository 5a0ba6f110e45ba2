/*
 * Serializes one mail entry as a fixed sequence: header fields, two strings and then seven
 * attachment amounts. Reading and writing walk the fields in exactly the same order.
 */
namespace Mech.Network.Packets {
	using Mech.Model.Mailbox;
	
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class MailPacket : Packet {
		
		public long mailOid;
		
		/// <summary>
		/// Written as a single byte, so every MailType value must fit in one byte.
		/// </summary>
		public MailType type;
		
		/// <summary>
		/// Carried as a raw long; no unit conversion or clock adjustment happens in this class.
		/// </summary>
		public long timestamp;
		
		public bool unread;
		
		/// <summary>
		/// sender and message are passed straight to ReadString and WriteString, so how an empty or
		/// null value is handled is decided by the protocol, not here.
		/// </summary>
		public string sender;
		
		public string message;
		
		/// <summary>
		/// The attachment amounts are plain ints with no range check here, so a negative amount is
		/// transmitted as it is.
		/// </summary>
		public int creditsAttached;
		
		public int smallTokensAttached;
		
		public int largeTokensAttached;
		
		public int rareTokensAttached;
		
		public int ultraTokensAttached;
		
		public int fuelAttached;
		
		public int diamondsAttached;
		
		public MailPacket() {
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.mailOid = protocol.ReadLong(buffer);
			this.type = ((MailType)(protocol.ReadEnum(buffer, typeof(MailType))));
			this.timestamp = protocol.ReadLong(buffer);
			this.unread = protocol.ReadBool(buffer);
			this.sender = protocol.ReadString(buffer);
			this.message = protocol.ReadString(buffer);
			// The seven attachment ints must be read in the same order they are written. Because
			// each one has the same size, swapping two of them would exchange the amounts with no
			// error.
			this.creditsAttached = protocol.ReadInt(buffer);
			this.smallTokensAttached = protocol.ReadInt(buffer);
			this.largeTokensAttached = protocol.ReadInt(buffer);
			this.rareTokensAttached = protocol.ReadInt(buffer);
			this.ultraTokensAttached = protocol.ReadInt(buffer);
			this.fuelAttached = protocol.ReadInt(buffer);
			this.diamondsAttached = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, this.mailOid);
			protocol.WriteByte(buffer, ((byte)(this.type)));
			protocol.WriteLong(buffer, this.timestamp);
			protocol.WriteBool(buffer, this.unread);
			protocol.WriteString(buffer, this.sender);
			protocol.WriteString(buffer, this.message);
			protocol.WriteInt(buffer, this.creditsAttached);
			protocol.WriteInt(buffer, this.smallTokensAttached);
			protocol.WriteInt(buffer, this.largeTokensAttached);
			protocol.WriteInt(buffer, this.rareTokensAttached);
			protocol.WriteInt(buffer, this.ultraTokensAttached);
			protocol.WriteInt(buffer, this.fuelAttached);
			protocol.WriteInt(buffer, this.diamondsAttached);
		}
	}
}
