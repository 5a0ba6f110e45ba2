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
    /// Packet that contains request to build gold collector.
    /// </summary>
    public class CM_BUILD_GOLD_COLLECTOR : Packet
    {
        public Int64 shipOid;

        public CM_BUILD_GOLD_COLLECTOR() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            // This long is all that WritePacketData emits, so any new field has to be added to
            // both methods at the same point.
            shipOid = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
        }
    }
}
