/*
 * Carries one boolean shutdown flag as the whole payload, written and read at the same position.
 */
using System;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    /// <summary>
    /// Packet that contains boolean value for shutdown state.
    /// </summary>
    public class SM_SET_SHUTDOWN_STATE : Packet
    {
        public Boolean isShuttingDown;

        public SM_SET_SHUTDOWN_STATE() : base()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            // The flag is the only field; adding another means changing both methods in the same
            // order.
            isShuttingDown = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteBool(buffer, isShuttingDown);
        }
    }
}
