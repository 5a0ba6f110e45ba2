/*
 * Holds a resource value as a double, plus a long recording when that value was last calculated.
 * Both are sent in that order. PlayerInfoPacket embeds this as its allyFights field.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class ProducedResourceData: Packet
    {
        public double currentValue;
        public long lastCalculationTime;

        public ProducedResourceData()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            currentValue = protocol.ReadDouble(buffer);
            lastCalculationTime = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteDouble(buffer, currentValue);
            protocol.WriteLong(buffer, lastCalculationTime);
        }
    }
}
