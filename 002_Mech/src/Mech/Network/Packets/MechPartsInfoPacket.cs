/*
 * Lists mech parts: a base capacity int, then a short count, then that many nested
 * MechPartInfoPacket entries.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class MechPartsInfoPacket : Packet
    {
        public int baseCapacity;
        public MechPartInfoPacket[] items;

        public MechPartsInfoPacket()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            baseCapacity = protocol.ReadInt(buffer);

            // A zero count gives an empty array rather than null. Entry i here is the i-th entry
            // written by the writer's loop.
            items = new MechPartInfoPacket[buffer.getShort()];
            for (var i = 0; i < items.Length; i++)
            {
                items[i] = protocol.ReadPacket<MechPartInfoPacket>(buffer);
            }
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteInt(buffer, baseCapacity);
            protocol.WriteShort(buffer, items.Length);
            for (var i = 0; i < items.Length; i++)
            {
                protocol.WritePacket(buffer, items[i]);
            }
        }
    }
}
