/*
 * Answers an instant-build request with ship identifier, building identifier, BuildingType and
 * BuildResult: two longs, then two one-byte enums. The layout matches SM_UPGRADE_BUILDING_RESULT
 * field for field, and the reader takes the fields in the order the writer emits them.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.StaticData;
using Mech.Model.Ship;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains result of building something instantly.
    /// </summary>
    public class SM_INSTANT_BUILD : Packet
    {
        public Int64 shipOid;
        public Int64 buildingOid;
        public BuildingType type;
        public BuildResult result;

        public SM_INSTANT_BUILD()
            : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            buildingOid = protocol.ReadLong(buffer);
            type = (BuildingType)protocol.ReadEnum(buffer, typeof(BuildingType));
            result = (BuildResult)protocol.ReadEnum(buffer, typeof(BuildResult));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteLong(buffer, buildingOid);
            // Each enum is narrowed to a byte, so BuildingType and BuildResult values above 255
            // would lose their high bits.
            protocol.WriteByte(buffer, (Byte) type);
            protocol.WriteByte(buffer, (Byte) result);
        }
    }
}
