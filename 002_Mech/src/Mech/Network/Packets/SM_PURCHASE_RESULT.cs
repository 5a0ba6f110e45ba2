/*
 * Carries one PurchaseResult from Mech.Purchase. It is written as a single byte through an int
 * cast and read back with ReadEnum, so only enum values from 0 to 255 survive.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Mech.Purchase;

namespace Mech.Network.Packets
{
    public class SM_PURCHASE_RESULT : Packet
    {
        public PurchaseResult purchaseResult;

        public SM_PURCHASE_RESULT()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            purchaseResult = (PurchaseResult) protocol.ReadEnum(buffer, typeof(PurchaseResult));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteByte(buffer, (byte) (int) purchaseResult);
        }
    }
}
