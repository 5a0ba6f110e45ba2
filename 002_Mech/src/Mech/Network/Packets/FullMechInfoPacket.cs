/*
 * Adds a mech id and a ship id to MechInfoPacket. Both overrides handle these two longs before
 * calling the base, so the ids come before the name, slot and equipped-item list.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class FullMechInfoPacket : MechInfoPacket
    {
        public long mechOid;
        public long shipOid;

        public FullMechInfoPacket()
        {

        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            mechOid = protocol.ReadLong(buffer);
            shipOid = protocol.ReadLong(buffer);
            base.ReadPacketData(protocol, buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, mechOid);
            protocol.WriteLong(buffer, shipOid);
            base.WritePacketData(protocol, buffer);
        }
    }
}
