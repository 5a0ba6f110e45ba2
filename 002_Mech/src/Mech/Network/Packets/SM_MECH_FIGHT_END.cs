/*
 * Reports the end of one mech fight. It carries the battle's long id, a result byte and an int for
 * the opponent's next mech, in that order both ways.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Battle.Pvp;

namespace Mech.Network.Packets
{
	public class SM_MECH_FIGHT_END : Packet
	{
		public long battleOid;
		public MechFightResult result;
		public int opponentNextMech;

		#region ReadData & WriteData

		public SM_MECH_FIGHT_END()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			battleOid = protocol.ReadLong(buffer);
			result = (MechFightResult)protocol.ReadEnum(buffer, typeof(MechFightResult));
			// opponentNextMech is always present, whatever the result says, so the layout stays
			// fixed.
			opponentNextMech = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteLong(buffer, battleOid);
			protocol.WriteByte(buffer, (byte)result);
			protocol.WriteInt(buffer, opponentNextMech);
		}
		
		#endregion
	}
}
