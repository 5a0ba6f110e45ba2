/*
 * Reports an accuracy grade for a battle. It holds the battle's long id followed by a float grade,
 * and reads and writes them in that order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
    public class CM_REPORT_ACCURACY_GRADE : Packet
    {
        public long battleOid;
        public float grade;

        #region ReadData & WriteData

        public CM_REPORT_ACCURACY_GRADE()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            battleOid = protocol.ReadLong(buffer);
            // The grade goes through as a float with no range check on either side.
            grade = protocol.ReadFloat(buffer);
        }
		
        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, battleOid);
            protocol.WriteFloat(buffer, grade);
        }
		
        #endregion
    }
}
