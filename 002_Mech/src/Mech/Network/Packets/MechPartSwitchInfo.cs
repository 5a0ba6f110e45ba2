/*
 * Names a mech item, an inventory item, a mech and a target equip slot. It sends three longs in
 * that order, then the slot as a single byte.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Mech.Model.MechParts;

namespace Mech.Network.Packets
{
    public class MechPartSwitchInfo: Packet
    {
        public long mechItemOid;
        public long inventoryItemOid;
        public long mechOid;
        public MechPartsEquipSlot equipSlot;

        public MechPartSwitchInfo()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            mechItemOid = protocol.ReadLong(buffer);
            inventoryItemOid = protocol.ReadLong(buffer);
            mechOid = protocol.ReadLong(buffer);
            equipSlot = (MechPartsEquipSlot) protocol.ReadEnum(buffer, typeof(MechPartsEquipSlot));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, mechItemOid);
            protocol.WriteLong(buffer, inventoryItemOid);
            protocol.WriteLong(buffer, mechOid);
            // The slot is cast through int to byte, so only values from 0 to 255 survive. On the
            // other side, ReadEnum turns it back into a MechPartsEquipSlot.
            protocol.WriteByte(buffer, (byte) (int) equipSlot);
        }
    }
}
