/*
 * Carries a mech id followed by the requested new name. The reply, SM_MECH_CHANGE_NAME, echoes the
 * id and the name but puts a success flag between them.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class CM_MECH_CHANGE_NAME: Packet
    {
        public long mechOid;
        public string newName;

        public CM_MECH_CHANGE_NAME()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            mechOid = protocol.ReadLong(buffer);
            newName = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, mechOid);
            protocol.WriteString(buffer, newName);
        }
    }
}
