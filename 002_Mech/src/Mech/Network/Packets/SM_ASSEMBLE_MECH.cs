/*
 * Reports the outcome of assembling a mech: a ship id, a mech id, a slot and a BuildResult. In
 * CM_ASSEMBLE_MECH the slot is an int, but here it is a long and is sent with WriteLong.
 */
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.Ship;

namespace Mech.Network.Packets
{
    public class SM_ASSEMBLE_MECH : Packet
    {
        public long shipOId;
        public long mechOid;
        public long slot;
        public BuildResult result;

        public SM_ASSEMBLE_MECH()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOId = protocol.ReadLong(buffer);
            mechOid = protocol.ReadLong(buffer);
            slot = protocol.ReadLong(buffer);
            result = (BuildResult) protocol.ReadEnum(buffer, typeof(BuildResult));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOId);
            protocol.WriteLong(buffer, mechOid);
            protocol.WriteLong(buffer, slot);
            // The result is narrowed through int to one byte, so only the low eight bits of the
            // enum value are sent.
            protocol.WriteByte(buffer, (byte) (int) result);
        }
    }
}
