/*
 * Pairs a mech id with a slot number, sent as a long then an int. MechsOrderUpdate carries a list
 * of these, and MechUpdatePacket uses the identical layout under another type.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class MechSlotInfoPacket: Packet
    {
        public long mechOid;
        public int slot;

        public MechSlotInfoPacket()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            mechOid = protocol.ReadLong(buffer);
            slot = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, mechOid);
            protocol.WriteInt(buffer, slot);
        }
    }
}
