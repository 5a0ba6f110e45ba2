/*
 * Has no body: both overrides are empty, so the message carries no fields of its own.
 */
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Toolbox.Network;
namespace Mech.Network.Packets
{
    public class SM_GAME_INITIALIZED: Packet
    {
        public SM_GAME_INITIALIZED()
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
