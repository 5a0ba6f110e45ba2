/*
 * Describes one gold storage as two longs (storage and ship identifiers), two ints (level and
 * stored gold) and a trailing long build end time. Every field is a fixed-width primitive written
 * and read in the same order, and ShipInfoPacket embeds these records in its storages list.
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
    /// Packet that contains information about gold storage.
    /// </summary>
    public class GoldStorageInfoPacket : Packet
    {
        public Int64 goldStorageOid;
        public Int64 shipOid;
        public Int32 lvl;
        /// <summary>
        /// Held as a 32-bit int, so an amount above 2,147,483,647 cannot be carried in this packet.
        /// </summary>
        public Int32 gold;
        public Int64 buildEndTime;

        public GoldStorageInfoPacket() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            goldStorageOid = protocol.ReadLong(buffer);
            shipOid = protocol.ReadLong(buffer);
            lvl = protocol.ReadInt(buffer);
            gold = protocol.ReadInt(buffer);
            buildEndTime = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, goldStorageOid);
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteInt(buffer, lvl);
            protocol.WriteInt(buffer, gold);
            protocol.WriteLong(buffer, buildEndTime);
        }
    }
}
