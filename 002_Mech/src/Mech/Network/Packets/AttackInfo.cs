/*
 * Carries the result of one attack: its type, the damage dealt and absorbed, the distance after
 * the attack and the hit result. ReadPacketData and WritePacketData must handle the fields in the
 * same order, because the buffer holds them back to back with nothing to mark where one field
 * ends.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Battle.Pvp;

namespace Mech.Network.Packets
{
    public class AttackInfo : Packet
    {
        public AttackType attackType;
        public int dmg;
        public int absorbedDmg;
        public double newDistance;
        public HitResult result;

        #region ReadData & WriteData

        public AttackInfo()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            attackType = (AttackType)protocol.ReadEnum(buffer, typeof(AttackType));
            dmg = protocol.ReadInt(buffer);
            absorbedDmg = protocol.ReadInt(buffer);
            newDistance = protocol.ReadDouble(buffer);
            result = (HitResult)protocol.ReadEnum(buffer, typeof(HitResult));
        }
		
        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            // Enum fields are cast to byte before writing, which keeps only their low 8 bits, so
            // attackType and result need values from 0 to 255 to come back unchanged.
            protocol.WriteByte(buffer, (byte)attackType);
            protocol.WriteInt(buffer, dmg);
            protocol.WriteInt(buffer, absorbedDmg);
            protocol.WriteDouble(buffer, newDistance);
            protocol.WriteByte(buffer, (byte)result);
        }
		
        #endregion
    }
}
