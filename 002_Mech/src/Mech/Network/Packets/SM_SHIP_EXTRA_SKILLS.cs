/*
 * Returns the ship's extra-skill items as one long and two 32-bit ints, the same layout as
 * CM_SET_SHIP_EXTRA_SKILLS. Both methods handle the fields in the same order.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.Ship;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains result of changing ship extra skills.
    /// </summary>
    public class SM_SHIP_EXTRA_SKILLS : Packet
    {
        public Int64 shipOid;
        public Int32 itemId1;
        public Int32 itemId2;

        public SM_SHIP_EXTRA_SKILLS()
            : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            // Slots are positional: itemId1 precedes itemId2 in both methods, so reordering one
            // side swaps the slots on the other.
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
