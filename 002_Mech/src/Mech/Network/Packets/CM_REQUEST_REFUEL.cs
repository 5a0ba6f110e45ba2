/*
 * Carries a single ship id as one long and nothing else. Read and write mirror each other, so
 * changing the field's type changes the body on both sides.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class CM_REQUEST_REFUEL: Packet
    {
        public long shipOid;

        public CM_REQUEST_REFUEL()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
        }
    }
}
