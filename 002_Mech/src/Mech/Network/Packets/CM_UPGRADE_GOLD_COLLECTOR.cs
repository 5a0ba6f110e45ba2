/*
 * Carries the identifier of a gold collector, not of a ship, as a single long written and read at
 * the same position by the paired methods.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains request to upgrade gold collector.
    /// </summary>
    public class CM_UPGRADE_GOLD_COLLECTOR : Packet
    {
        public Int64 goldCollectorOid;

        public CM_UPGRADE_GOLD_COLLECTOR() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            // The collector's own identifier is the entire request; no ship identifier travels
            // with it.
            goldCollectorOid = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, goldCollectorOid);
        }
    }
}
