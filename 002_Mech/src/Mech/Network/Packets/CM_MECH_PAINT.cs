/*
 * Carries a mech id and a list of colour changes. Each change is a nested MechPartColorInfoPacket,
 * handled whole by the protocol's ReadPacket and WritePacket.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Mech.Model.MechParts;

namespace Mech.Network.Packets
{
    public class CM_MECH_PAINT: Packet
    {
        public long mechOid;
        public MechPartColorInfoPacket[] colorChanges;

        public CM_MECH_PAINT()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            mechOid = protocol.ReadLong(buffer);
            // The change count is a short read from the buffer. Each entry's own layout is defined
            // by MechPartColorInfoPacket, not here. colorChanges must not be null when writing.
            colorChanges = new MechPartColorInfoPacket[buffer.getShort()];
            for (int i = 0; i < colorChanges.Length; i++)
            {
                colorChanges[i] = protocol.ReadPacket<MechPartColorInfoPacket>(buffer);
            }
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, mechOid);
            protocol.WriteShort(buffer, colorChanges.Length);
            for (int i = 0; i < colorChanges.Length; i++)
            {
                protocol.WritePacket(buffer, colorChanges[i]);
            }
        }
    }
}
