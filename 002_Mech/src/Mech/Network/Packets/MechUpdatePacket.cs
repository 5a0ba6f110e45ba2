/*
 * Carries a mech id and a slot, sent as one long followed by one int. The layout is the same as
 * MechSlotInfoPacket, so the two bodies cannot be told apart by content alone.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class MechUpdatePacket : Packet
    {
        public long mechOid;
        public int slot;

        public MechUpdatePacket()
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
