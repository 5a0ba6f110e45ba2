/*
 * Carries one ConnectionCloseReason, written as a single byte and read back with ReadEnum. It also
 * implements PacketForceHandledAfterDC, which this class adds no members for.
 */
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Toolbox.Network;

namespace Mech.Network.Packets
{
    public class SM_CONNECTION_CLOSED: Packet, PacketForceHandledAfterDC
    {
        public ConnectionCloseReason reason;

        public SM_CONNECTION_CLOSED()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            reason = (ConnectionCloseReason) protocol.ReadEnum(buffer, typeof(ConnectionCloseReason));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteByte(buffer, (byte) (int) reason);
        }
    }
}
