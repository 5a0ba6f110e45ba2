/*
 * Sends, in order, a list of supported version numbers, a server time as a long and a
 * configuration string holding JSON.
 */
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Toolbox.Network;
namespace Mech.Network.Packets
{
    public class SM_INIT: Packet
    {
        public int[] supportedVersions;
        public long serverTime;
        public string configJson;

        public SM_INIT()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            // The version list comes first, behind a short count. An empty list still writes a
            // zero count, which keeps the long and the string after it aligned.
            supportedVersions = new int[buffer.getShort()];
            for (int i = 0; i < supportedVersions.Length; i++)
            {
                supportedVersions[i] = protocol.ReadInt(buffer);
            }
            serverTime = protocol.ReadLong(buffer);
            configJson = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            // supportedVersions must not be null here, because its Length is read with no check.
            protocol.WriteShort(buffer, supportedVersions.Length);
            for (int i = 0; i < supportedVersions.Length; i++)
            {
                protocol.WriteInt(buffer, supportedVersions[i]);
            }
            protocol.WriteLong(buffer, serverTime);
            protocol.WriteString(buffer, configJson);
        }
    }
}
