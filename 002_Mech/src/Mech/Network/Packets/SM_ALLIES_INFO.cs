/*
 * Sends the whole ally state as three lists in fixed order: current allies in extended form, then
 * requests sent and requests received in the basic form. Each list is written as a short count
 * followed by its elements, and the reader consumes the lists in the same order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class SM_ALLIES_INFO : Packet
	{
		public ExAllyInfoPacketData[] allies;
		public AllyInfoPacketData[] requestSent;
		public AllyInfoPacketData[] requestReceived;

		#region ReadData & WriteData

		public SM_ALLIES_INFO()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			// Each count is read straight from the buffer as a short, and it tells how many
			// element packets follow it.
			allies = new ExAllyInfoPacketData[buffer.getShort()];

			for(int i = 0; i < allies.Length; i++){
				allies[i] = protocol.ReadPacket<ExAllyInfoPacketData>(buffer);
			}

			// The requestSent count sits right after the last ally packet, so the allies list must
			// be fully read before this point.
			requestSent = new AllyInfoPacketData[buffer.getShort()];

			for(int i = 0; i < requestSent.Length; i++){
				requestSent[i] = protocol.ReadPacket<AllyInfoPacketData>(buffer);
			}

			requestReceived = new AllyInfoPacketData[buffer.getShort()];

			for(int i = 0; i < requestReceived.Length; i++){
				requestReceived[i] = protocol.ReadPacket<AllyInfoPacketData>(buffer);
			}
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			// All three arrays must be non-null when writing, because each Length is read; an
			// empty list writes a count of 0 and nothing else.
			protocol.WriteShort(buffer, allies.Length);

			for(int i = 0; i < allies.Length; i++){
				protocol.WritePacket(buffer, allies[i]);
			}

			protocol.WriteShort(buffer, requestSent.Length);

			for(int i = 0; i < requestSent.Length; i++){
				protocol.WritePacket(buffer, requestSent[i]);
			}

			protocol.WriteShort(buffer, requestReceived.Length);
			
			for(int i = 0; i < requestReceived.Length; i++){
				protocol.WritePacket(buffer, requestReceived[i]);
			}
		}
		
		#endregion
	}
}
