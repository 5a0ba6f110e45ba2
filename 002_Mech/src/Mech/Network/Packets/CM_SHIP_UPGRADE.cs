/*
 * Carries one ship identifier as its whole payload; the paired read and write methods move it as a
 * single 64-bit long at the same position.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains request to upgrade ship.
    /// </summary>
    public class CM_SHIP_UPGRADE : Packet
    {
        public Int64 shipOid;

        public CM_SHIP_UPGRADE() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            // Must stay in step with WritePacketData: an extra field has to be added to both
            // methods in the same order.
            shipOid = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
        }
    }
}
