/*
 * Returns whether a mech fight could start, as one enum. It is written as a byte and read back
 * through the protocol's enum reader.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Battle.Pvp;

namespace Mech.Network.Packets
{
	public class SM_MECH_FIGHT_START_RESPONSE : Packet
	{
		public FightStartResult result;

		#region ReadData & WriteData

		public SM_MECH_FIGHT_START_RESPONSE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			result = (FightStartResult)protocol.ReadEnum(buffer, typeof(FightStartResult));
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			// The cast keeps the low 8 bits, so result must lie in 0 to 255.
			protocol.WriteByte(buffer, (byte)result);
		}
		
		#endregion
	}
}
