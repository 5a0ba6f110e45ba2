/*
 * Bundles several packets into one message. It sends a short count, then each packet through the
 * protocol's WritePacket.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class SM_BATCHED_PACKET: Packet
    {
        public Packet[] packets;

        public SM_BATCHED_PACKET()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            packets = new Packet[buffer.getShort()];
            for (int i = 0; i < packets.Length; i++)
            {
                // Each entry is requested as the base Packet type. So the concrete type of each
                // entry has to come from Protocol.ReadPacket itself, not from this class.
                packets[i] = protocol.ReadPacket<Packet>(buffer);
            }
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteShort(buffer, packets.Length);
            for (int i = 0; i < packets.Length; i++)
            {
                protocol.WritePacket(buffer, packets[i]);
            }
        }
    }
}
