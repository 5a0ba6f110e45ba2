/*
 * Reports a disassembly outcome as a mech id followed by a BuildResult byte. It matches the
 * CM_DISASSEMBLE_MECH body with the result appended.
 */
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.Ship;

namespace Mech.Network.Packets
{
    public class SM_DISASSEMBLE_MECH : Packet
    {
        public long mechOid;
        public BuildResult result;

        public SM_DISASSEMBLE_MECH()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            mechOid = protocol.ReadLong(buffer);
            result = (BuildResult) protocol.ReadEnum(buffer, typeof(BuildResult));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, mechOid);
            // The cast to byte keeps only the low eight bits, so an enum value of 256 would go out
            // as 0.
            protocol.WriteByte(buffer, (byte) (int) result);
        }
    }
}
