/*
 * Pairs a ship identifier with the technology to buy, serialized as a long followed by a 32-bit
 * int in the same order by both methods.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains request to buy technology
    /// </summary>
    public class CM_BUY_TECHNOLOGY : Packet
    {
        public Int64 shipOid;
        public Int32 technologyId;

        public CM_BUY_TECHNOLOGY() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            // The technology id comes second, so a reader that skipped or misread the long would
            // take its bytes from the wrong place.
            technologyId = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteInt(buffer, technologyId);
        }
    }
}
