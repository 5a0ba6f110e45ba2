/*
 * Identifies the building to finish instantly by ship identifier, building identifier and
 * BuildingType, sent as two longs then one byte. The write side casts the enum to a byte while the
 * read side asks ReadEnum for BuildingType, so both must agree on that one-byte encoding.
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
    /// Packet that contains request to finish building instantly.
    /// </summary>
    public class CM_INSTANT_BUILD : Packet
    {
        public Int64 shipOid;
        public Int64 buildingOid;
        public BuildingType type;

        public CM_INSTANT_BUILD() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            buildingOid = protocol.ReadLong(buffer);
            type = (BuildingType) protocol.ReadEnum(buffer, typeof(BuildingType));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteLong(buffer, buildingOid);
            // The byte cast keeps only the low eight bits, so every BuildingType value must lie
            // between 0 and 255 to arrive intact.
            protocol.WriteByte(buffer, (byte) type);
        }
    }
}
