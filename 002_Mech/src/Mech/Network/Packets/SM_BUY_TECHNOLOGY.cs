/*
 * Answers a technology purchase with the ship identifier, a TechnologyBuyResult byte and a nested
 * TechnologyInfo holding technology id and level. The nested packet is written inline with
 * WritePacket and read with ReadPacket<TechnologyInfo>, so its two ints follow the result byte.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.Ship.Technology;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains result of buying technology.
    /// </summary>
    public class SM_BUY_TECHNOLOGY : Packet
    {
        public Int64 shipOid;
        public TechnologyBuyResult result;
        public TechnologyInfo technology;

        public SM_BUY_TECHNOLOGY() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            result = (TechnologyBuyResult)protocol.ReadEnum(buffer, typeof(TechnologyBuyResult));
            technology = protocol.ReadPacket<TechnologyInfo>(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
            protocol.WriteByte(buffer, (Byte)result);
            // Written for every result value; no branch skips it when the purchase fails.
            protocol.WritePacket(buffer, technology);
        }
    }
}
