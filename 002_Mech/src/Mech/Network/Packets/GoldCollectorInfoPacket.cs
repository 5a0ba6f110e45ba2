/*
 * Describes one gold collector in full: its identifier, the owning ship, its level, a nested
 * ProducedResourceData and a build end time. The nested record is written with WritePacket and
 * read back with ReadPacket<ProducedResourceData>, so its own layout sits inline between lvl and
 * buildEndTime. ShipInfoPacket embeds these records in its collectors list.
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
    /// Packet that contains information about gold collector.
    /// </summary>
    public class GoldCollectorInfoPacket : Packet
    {
        public Int64 goldCollectorOid;
        /// <summary>
        /// Links the collector to its ship; GoldCollectorUpdatePacket leaves this field out, so the
        /// two layouts cannot be read with each other's methods.
        /// </summary>
        public Int64 shipOid;
        public Int32 lvl;
        public ProducedResourceData goldData;
        public Int64 buildEndTime;

        public GoldCollectorInfoPacket() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            goldCollectorOid = protocol.ReadLong(buffer);
            shipOid = protocol.ReadLong(buffer);
            lvl = protocol.ReadInt(buffer);
            goldData = protocol.ReadPacket<ProducedResourceData>(buffer);
            buildEndTime = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, goldCollectorOid);
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteInt(buffer, lvl);
            // The nested packet's bytes land here, so the reader finds buildEndTime only after
            // consuming the whole ProducedResourceData.
            protocol.WritePacket(buffer, goldData);
            protocol.WriteLong(buffer, buildEndTime);
        }
    }
}
