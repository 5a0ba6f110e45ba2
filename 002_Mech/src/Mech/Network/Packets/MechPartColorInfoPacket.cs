/*
 * Pairs an equip slot with a colour packed as an int. The colour is sent as a full int, but the
 * slot is cast through int to byte.
 */
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.MechParts;
using Toolbox.Network;

namespace Mech.Network.Packets
{
    public class MechPartColorInfoPacket : Packet
    {
        public MechPartsEquipSlot slot;
        public int colorRgb;

        public MechPartColorInfoPacket()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            slot = (MechPartsEquipSlot) protocol.ReadEnum(buffer, typeof(MechPartsEquipSlot));
            colorRgb = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            // The byte cast keeps only the low eight bits, so a slot value of 300 would be sent as
            // 44.
            protocol.WriteByte(buffer, (byte) (int) slot);
            protocol.WriteInt(buffer, colorRgb);
        }
    }
}
