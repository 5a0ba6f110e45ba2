/*
 * Lists transaction ids as a short count followed by that many strings, each handled by the
 * protocol's string reader and writer.
 */
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Toolbox.Network;

namespace Mech.Network.Packets
{
    public class SM_ITUNES_KNOWN_TRANSACTIONS : Packet
    {
        public string[] knownTransactionIds;

        public SM_ITUNES_KNOWN_TRANSACTIONS()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            // A zero count gives an empty array. When writing, knownTransactionIds must not be
            // null, and each element is passed to WriteString as it is.
            knownTransactionIds = new string[buffer.getShort()];
            for (var i = 0; i < knownTransactionIds.Length; i++)
            {
                knownTransactionIds[i] = protocol.ReadString(buffer);
            }
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteShort(buffer, knownTransactionIds.Length);
            for (var i = 0; i < knownTransactionIds.Length; i++)
            {
                protocol.WriteString(buffer, knownTransactionIds[i]);
            }
        }
    }
}
