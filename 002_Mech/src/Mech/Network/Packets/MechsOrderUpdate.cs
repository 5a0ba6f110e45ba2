/*
 * Carries a list of mech and slot pairs. It sends a short count, then that many nested
 * MechSlotInfoPacket entries, each read and written whole.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class MechsOrderUpdate: Packet
    {
        public MechSlotInfoPacket[] mechs;

        public MechsOrderUpdate()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            // An empty list reads back as an empty array. When writing, mechs must not be null,
            // because its Length is read with no check.
            mechs = new MechSlotInfoPacket[buffer.getShort()];
            for(var i = 0; i < mechs.Length; i++)
            {
                mechs[i] = protocol.ReadPacket<MechSlotInfoPacket>(buffer);
            }
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteShort(buffer, mechs.Length);
            for(var i = 0; i < mechs.Length; i++)
            {
                protocol.WritePacket(buffer, mechs[i]);
            }
        }
    }
}
