/*
 * Reports the outcome of a build as an object identifier followed by two enums, BuildingType and
 * BuildResult, each written as one byte. The reader restores both with ReadEnum in the same order,
 * so the type byte precedes the result byte.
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
    /// Packet that contains result of building something.
    /// </summary>
    public class SM_BUILD_RESULT : Packet
    {
        public Int64 oId;
        public BuildingType type;
        public BuildResult result;

        public SM_BUILD_RESULT()
            : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            oId = protocol.ReadLong(buffer);
            type = (BuildingType)protocol.ReadEnum(buffer, typeof(BuildingType));
            result = (BuildResult)protocol.ReadEnum(buffer, typeof(BuildResult));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, oId);
            protocol.WriteByte(buffer, (Byte)type);
            // Both casts keep only the low byte, so each enum value must stay between 0 and 255 to
            // survive the trip.
            protocol.WriteByte(buffer, (Byte)result);
        }
    }
}
