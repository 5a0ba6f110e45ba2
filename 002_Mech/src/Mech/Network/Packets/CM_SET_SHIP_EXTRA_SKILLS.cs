/*
 * Sends a ship identifier and two item ids as one long followed by two 32-bit ints, in the same
 * order in both methods.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains request to set ship extra skills.
    /// </summary>
    public class CM_SET_SHIP_EXTRA_SKILLS : Packet
    {
        public Int64 shipOid;
        /// <summary>
        /// The two item slots are positional: itemId1 is written and read before itemId2, so
        /// swapping them in only one method swaps the slots on the other side.
        /// </summary>
        public Int32 itemId1;
        public Int32 itemId2;

        public CM_SET_SHIP_EXTRA_SKILLS() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            itemId1 = protocol.ReadInt(buffer);
            itemId2 = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteInt(buffer, itemId1);
            protocol.WriteInt(buffer, itemId2);
        }
    }
}
