/*
 * Replies to a rename with the mech id, a success flag and the name, in that order. The request
 * puts the name right after the id, but here the bool sits between them, so a reader must take the
 * bool before the string.
 */
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class SM_MECH_CHANGE_NAME : Packet
    {
        public long mechOid;
        public bool ok;
        public string newName;

        public SM_MECH_CHANGE_NAME()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            mechOid = protocol.ReadLong(buffer);
            ok = protocol.ReadBool(buffer);
            newName = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, mechOid);
            protocol.WriteBool(buffer, ok);
            protocol.WriteString(buffer, newName);
        }
    }
}
