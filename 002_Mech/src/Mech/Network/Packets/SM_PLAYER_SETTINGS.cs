/*
 * Carries player settings as one JSON string. CM_UPDATE_PLAYER_SETTINGS sends typed key and value
 * pairs, but this body is a single string.
 */
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Toolbox.Network;

namespace Mech.Network.Packets
{
    public class SM_PLAYER_SETTINGS : Packet
    {
        public string json;

        public SM_PLAYER_SETTINGS()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            json = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteString(buffer, json);
        }
    }
}
