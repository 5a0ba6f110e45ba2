/*
 * The body is empty. Both overrides do nothing, so this message carries no fields of its own.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class CM_COLLECT_FRIEND_POINTS: Packet
    {
        public CM_COLLECT_FRIEND_POINTS()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
        }
    }
}
