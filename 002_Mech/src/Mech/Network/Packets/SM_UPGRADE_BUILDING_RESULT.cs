/*
 * Reports an upgrade outcome as ship identifier, building identifier, BuildingType and
 * BuildResult: two longs followed by two one-byte enums. Read and write keep the same order, and
 * the layout is identical to SM_INSTANT_BUILD.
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
    /// Packet that contains result of upgrading something.
    /// </summary>
    public class SM_UPGRADE_BUILDING_RESULT : Packet
    {
        public Int64 shipOid;
        public Int64 buildingOid;
        public BuildingType type;
        /// <summary>
        /// Sent after the type byte as a second byte, so its values must lie within 0 to 255.
        /// </summary>
        public BuildResult result;

        public SM_UPGRADE_BUILDING_RESULT()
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
            // The byte casts narrow both enums, so only values from 0 to 255 are carried intact.
            protocol.WriteByte(buffer, (Byte)type);
            protocol.WriteByte(buffer, (Byte)result);
        }
    }
}
