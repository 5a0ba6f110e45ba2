/*
 * Asks to start a mech fight. It carries two longs, the battle id and then the mech id, and both
 * methods keep that order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
    public class CM_MECH_FIGHT_START : Packet
    {
        public long battleOid;
        public long mechOid;

        #region ReadData & WriteData

        public CM_MECH_FIGHT_START()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            battleOid = protocol.ReadLong(buffer);
            // Swapping these two reads would still parse, because both ids are longs, but the
            // values would be silently exchanged.
            mechOid = protocol.ReadLong(buffer);
        }
		
        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, battleOid);
            protocol.WriteLong(buffer, mechOid);
        }
		
        #endregion
    }
}
