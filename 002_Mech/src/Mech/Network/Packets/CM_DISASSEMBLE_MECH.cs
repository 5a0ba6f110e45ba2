/*
 * Carries a single mech id as one long. SM_DISASSEMBLE_MECH starts with the same field and adds a
 * result byte after it.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class CM_DISASSEMBLE_MECH: Packet
    {
        public long mechOid;

        public CM_DISASSEMBLE_MECH()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            mechOid = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, mechOid);
        }
    }
}
