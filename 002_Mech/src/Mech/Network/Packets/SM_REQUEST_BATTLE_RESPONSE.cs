/*
 * Replies to a battle request with two enums, the response and then the battle type, each written
 * as one byte and read back in the same order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Battle;

namespace Mech.Network.Packets
{
	public class SM_REQUEST_BATTLE_RESPONSE : Packet
	{
		public BattleResponse response;
		public BattleType battleType;

		#region ReadData & WriteData

		public SM_REQUEST_BATTLE_RESPONSE()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			response = (BattleResponse)protocol.ReadEnum(buffer, typeof(BattleResponse));
			battleType = (BattleType)protocol.ReadEnum(buffer, typeof(BattleType));
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteByte(buffer, (byte)response);
			// battleType is always sent, along with the response, so the reader has a fixed
			// two-field layout.
			protocol.WriteByte(buffer, (byte)battleType);
		}
		
		#endregion
	}
}
