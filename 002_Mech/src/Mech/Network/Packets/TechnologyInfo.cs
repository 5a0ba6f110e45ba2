/*
 * Pairs a technology identifier with its level as two 32-bit ints, id first. It is embedded as a
 * nested packet in SM_BUY_TECHNOLOGY and in ShipInfoPacket's technologies list, so a change to its
 * layout changes both of those.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains informaion about technology.
    /// </summary>
    public class TechnologyInfo : Packet
    {
        public Int32 technologyId;
        public Int32 lvl;

        public TechnologyInfo()
            : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            technologyId = protocol.ReadInt(buffer);
            // Level is read after the id; swapping the order in only one method would exchange the
            // two values on the other side.
            lvl = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteInt(buffer, technologyId);
            protocol.WriteInt(buffer, lvl);
        }
    }
}
