/*
 * Returns a minigame outcome: a nested reward packet followed by an int item id. The reward packet
 * is written first, so it has to be fully read before the item id can be reached.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class SM_MINIGAME_RESULT : Packet
	{
		public RewardInfo rewardInfo;
		public int rewardItemId;

		#region ReadData & WriteData

		public SM_MINIGAME_RESULT()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			rewardInfo = protocol.ReadPacket<RewardInfo>(buffer);
			// rewardItemId is an int that follows the nested reward data.
			rewardItemId = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WritePacket(buffer, rewardInfo);
			protocol.WriteInt(buffer, rewardItemId);
		}
		
		#endregion
	}
}
