/*
 * Encodes a ship build request as three fields in fixed order: a long identifier, a name string
 * and a boolean flag. ReadPacketData consumes them in exactly the order WritePacketData produces
 * them, so reordering either side corrupts every later field.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains request to create ship.
    /// </summary>
    public class CM_BUILD_SHIP : Packet
    {
        public Int64 shipOid;
        public String shipName;
        public Boolean payDiamonds;

        public CM_BUILD_SHIP() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            shipName = protocol.ReadString(buffer);
            // The flag is read after the variable-length name, so its position depends on how the
            // string was encoded; both methods must keep the name before the flag.
            payDiamonds = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteString(buffer, shipName);
            protocol.WriteBool(buffer, payDiamonds);
        }
    }
}
