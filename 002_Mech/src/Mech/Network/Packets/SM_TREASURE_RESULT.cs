/*
 * Returns the reward from a treasure as one nested reward packet, written and read whole through
 * the protocol.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class SM_TREASURE_RESULT : Packet
	{
		public RewardInfo reward;

		#region ReadData & WriteData

		public SM_TREASURE_RESULT()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			reward = protocol.ReadPacket<RewardInfo>(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			// reward is written as a nested packet with no count in front of it, so the packet
			// always holds exactly one reward.
			protocol.WritePacket(buffer, reward);
		}
		
		#endregion
	}
}
