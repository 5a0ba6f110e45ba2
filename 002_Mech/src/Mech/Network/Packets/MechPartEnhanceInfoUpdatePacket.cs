/*
 * Carries an item id followed by its enhancement state, which is a nested MechPartEnhancementInfo
 * packet. MechPartInfoPacket embeds the same nested type, so changing its layout affects both
 * messages.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class MechPartEnhanceInfoUpdatePacket: Packet
    {
        public long itemOid;
        public MechPartEnhancementInfo enhanceInfo;

        public MechPartEnhanceInfoUpdatePacket()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            itemOid = protocol.ReadLong(buffer);
            enhanceInfo = protocol.ReadPacket<MechPartEnhancementInfo>(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, itemOid);
            protocol.WritePacket(buffer, enhanceInfo);
        }

    }
}
