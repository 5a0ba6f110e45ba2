/*
 * Carries one MechPartEnhanceResult as a single byte. The write casts through int to byte, and the
 * read recovers the enum through ReadEnum given the enum's Type. Both sides must therefore agree
 * on its numeric values.
 */
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.MechParts;
using Toolbox.Network;

namespace Mech.Network.Packets
{
    public class SM_MECH_PART_ENHANCE_RESULT: Packet
    {
        public MechPartEnhanceResult result;

        public SM_MECH_PART_ENHANCE_RESULT()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            result = (MechPartEnhanceResult) protocol.ReadEnum(buffer, typeof(MechPartEnhanceResult));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteByte(buffer, (byte) (int) result);
        }
    }
}
