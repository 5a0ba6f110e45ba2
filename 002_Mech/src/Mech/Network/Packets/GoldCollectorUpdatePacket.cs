/*
 * Sends a changed gold collector as identifier, level, nested ProducedResourceData and build end
 * time, without the owning-ship identifier that GoldCollectorInfoPacket carries. Both methods use
 * the same order, and the nested record is serialized inline.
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
    /// Packet that contains update of gold collector.
    /// </summary>
    public class GoldCollectorUpdatePacket : Packet
    {
        public Int64 goldCollectorOid;
        public Int32 lvl;
        public ProducedResourceData goldData;
        public Int64 buildEndTime;

        public GoldCollectorUpdatePacket() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            goldCollectorOid = protocol.ReadLong(buffer);
            lvl = protocol.ReadInt(buffer);
            // Reading the nested record consumes its full layout before buildEndTime, so any
            // change to ProducedResourceData's layout shifts this field as well.
            goldData = protocol.ReadPacket<ProducedResourceData>(buffer);
            buildEndTime = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, goldCollectorOid);
            protocol.WriteInt(buffer, lvl);
            protocol.WritePacket(buffer, goldData);
            protocol.WriteLong(buffer, buildEndTime);
        }
    }
}
