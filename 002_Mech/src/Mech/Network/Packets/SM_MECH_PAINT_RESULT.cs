/*
 * Carries one MechPaintResult as a single byte. It is written through an int cast and read back
 * with ReadEnum. Enum values above 255 would not survive the byte cast.
 */
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.MechParts;

namespace Mech.Network.Packets
{
    public class SM_MECH_PAINT_RESULT: Packet
    {
        public MechPaintResult result;

        public SM_MECH_PAINT_RESULT()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            result = (MechPaintResult) protocol.ReadEnum(buffer, typeof(MechPaintResult));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteByte(buffer, (byte) (int) result);
        }
    }
}
