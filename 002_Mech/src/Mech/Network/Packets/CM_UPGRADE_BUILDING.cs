/*
 * Names the building to upgrade by ship identifier and BuildingType alone, with no building
 * identifier, sent as one long then the enum.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.StaticData;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains request to upgrade building.
    /// </summary>
    public class CM_UPGRADE_BUILDING : Packet
    {
        public Int64 shipOid;
        public BuildingType type;

        public CM_UPGRADE_BUILDING() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            type = (BuildingType) protocol.ReadEnum(buffer, typeof(BuildingType));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
            // The enum travels as a single byte, so BuildingType values must fit in 0 to 255 for
            // ReadEnum to get them back.
            protocol.WriteByte(buffer, (Byte) type);
        }
    }
}
