/*
 * Asks the server to advance one turn of a mech fight. It sends the battle's long id followed by
 * an int skill index, and reads them back in that order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
    public class CM_MECH_FIGHT_NEXT_TURN : Packet
    {
        public long battleOid;
        public int useSkillIndex;

        #region ReadData & WriteData

        public CM_MECH_FIGHT_NEXT_TURN()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            battleOid = protocol.ReadLong(buffer);
            // useSkillIndex is an int, so a negative value is carried as is; what it means is left
            // to the receiver.
            useSkillIndex = protocol.ReadInt(buffer);
        }
		
        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, battleOid);
            protocol.WriteInt(buffer, useSkillIndex);
        }
		
        #endregion
    }
}
