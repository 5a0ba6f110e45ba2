/*
 * Carries a transaction id and then its receipt data, both as strings. Because the two share a
 * type, swapping the calls on either side would exchange the values without any error.
 */
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class CM_ITUNES_VERIFY_TRASNACTION : Packet
    {
        public string transactionId;
        public string receiptData;

        public CM_ITUNES_VERIFY_TRASNACTION()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            transactionId = protocol.ReadString(buffer);
            receiptData = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteString(buffer, transactionId);
            protocol.WriteString(buffer, receiptData);
        }
    }
}
