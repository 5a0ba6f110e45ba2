/*
 * Carries a request to build a mech: a ship id, a name, a slot and a list of item ids. The list is
 * sent as a count followed by that many longs. Read and write must keep this exact field order.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class CM_ASSEMBLE_MECH: Packet
    {
        public long shipOid;
        public string name;
        public int slot;
        public long[] itemOids;

        public CM_ASSEMBLE_MECH()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            name = protocol.ReadString(buffer);
            slot = protocol.ReadInt(buffer);
            // The count is read as a short straight from the buffer. A count of 0 gives an empty
            // array rather than null.
            itemOids = new long[buffer.getShort()];
            for (var i = 0; i < itemOids.Length; i++)
            {
                itemOids[i] = protocol.ReadLong(buffer);
            }
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteString(buffer, name);
            protocol.WriteInt(buffer, slot);
            // itemOids must not be null here, because its Length is read with no check.
            protocol.WriteShort(buffer, itemOids.Length);
            for (var i = 0; i < itemOids.Length; i++)
            {
                protocol.WriteLong(buffer, itemOids[i]);
            }
        }
    }
}
