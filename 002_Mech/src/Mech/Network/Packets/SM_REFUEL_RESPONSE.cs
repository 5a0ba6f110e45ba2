/*
 * Carries a single boolean as the whole reply, written and read at the same position by the paired
 * methods.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains refuel check respond.
    /// </summary>
    public class SM_REFUEL_RESPONSE : Packet
    {
        public Boolean success;

        public SM_REFUEL_RESPONSE() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            // The boolean is the only field, so nothing else is read from the buffer here.
            success = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteBool(buffer, success);
        }
    }
}
