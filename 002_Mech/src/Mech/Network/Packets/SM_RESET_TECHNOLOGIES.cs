/*
 * Reports the outcome of a technology reset as the ship identifier followed by a
 * TechnologyResetResult sent as one byte.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.Ship.Technology;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains result of reseting technologies.
    /// </summary>
    public class SM_RESET_TECHNOLOGIES : Packet
    {
        public Int64 shipOid;
        public TechnologyResetResult result;

        public SM_RESET_TECHNOLOGIES() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            shipOid = protocol.ReadLong(buffer);
            result = (TechnologyResetResult)protocol.ReadEnum(buffer, typeof(TechnologyResetResult));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, shipOid);
            // The byte cast keeps only the low eight bits, so TechnologyResetResult values must
            // fit in 0 to 255 to round-trip through ReadEnum.
            protocol.WriteByte(buffer, (Byte)result);
        }
    }
}
