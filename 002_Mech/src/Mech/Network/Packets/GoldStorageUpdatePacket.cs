/*
 * Sends a changed gold storage as identifier, level, gold amount and build end time, leaving out
 * the ship identifier that GoldStorageInfoPacket includes. Field order matches between the two
 * methods.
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
    /// Packet that contains update of gold storage.
    /// </summary>
    public class GoldStorageUpdatePacket : Packet
    {
        public Int64 goldStorageOid;
        public Int32 lvl;
        public Int32 gold;
        public Int64 buildEndTime;

        public GoldStorageUpdatePacket() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            goldStorageOid = protocol.ReadLong(buffer);
            lvl = protocol.ReadInt(buffer);
            // Gold is read right after lvl as a second int; swapping their order in one method
            // would exchange level and amount on the other side.
            gold = protocol.ReadInt(buffer);
            buildEndTime = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, goldStorageOid);
            protocol.WriteInt(buffer, lvl);
            protocol.WriteInt(buffer, gold);
            protocol.WriteLong(buffer, buildEndTime);
        }
    }
}
