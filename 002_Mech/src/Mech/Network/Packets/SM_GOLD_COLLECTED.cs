/*
 * Reports gold taken from a collector as a 32-bit amount followed by the collector's long
 * identifier. Here, unlike most of these packets, the identifier comes second, and both methods
 * keep that order.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.Ship;
using Mech.StaticData;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains gold collected result.
    /// </summary>
    public class SM_GOLD_COLLECTED : Packet
    {
        public Int32 goldCollected;
        public Int64 goldCollectorOid;

        public SM_GOLD_COLLECTED() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            // The amount is an Int32, the same width as the gold field in the storage packets.
            goldCollected = protocol.ReadInt(buffer);
            goldCollectorOid = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteInt(buffer, goldCollected);
            protocol.WriteLong(buffer, goldCollectorOid);
        }
    }
}
