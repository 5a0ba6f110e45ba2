/*
 * Carries a single item id as one long and nothing else. Read and write mirror each other exactly.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class SM_REMOVE_MECH_PART: Packet
    {
        public long itemOid;

        public SM_REMOVE_MECH_PART()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            itemOid = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, itemOid);
        }
    }
}
