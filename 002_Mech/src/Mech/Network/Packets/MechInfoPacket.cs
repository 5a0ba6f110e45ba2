/*
 * Describes a mech as a name, a slot number and a list of equipped parts. The list is a count
 * followed by nested EquippedMechPartInfoPacket entries. Both subclasses shown, FullMechInfoPacket
 * and OpponentMechInfoPacket, write their own fields first and then call these overrides. So this
 * layout always comes last in theirs.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;


namespace Mech.Network.Packets
{
    public class MechInfoPacket: Packet
    {
        public string name;
        public int slot;
        public EquippedMechPartInfoPacket[] equippedItems;

        public MechInfoPacket()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            name = protocol.ReadString(buffer);
            slot = protocol.ReadInt(buffer);
            // The count is a short from the buffer. ReadPacket consumes each element whole, using
            // the layout defined by EquippedMechPartInfoPacket.
            equippedItems = new EquippedMechPartInfoPacket[buffer.getShort()];
            for (var i = 0; i < equippedItems.Length; i++)
            {
                equippedItems[i] = protocol.ReadPacket<EquippedMechPartInfoPacket>(buffer);
            }
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteString(buffer, name);
            protocol.WriteInt(buffer, slot);
            protocol.WriteShort(buffer, equippedItems.Length);
            for (int i = 0; i < equippedItems.Length; i++)
            {
                protocol.WritePacket(buffer, equippedItems[i]);
            }
        }
    }
}
