/*
 * Signals the end of an ally competition with no data.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Network.Packets
{
	public class SM_ALLY_COMPETITION_END : Packet
	{
		#region ReadData & WriteData

		public SM_ALLY_COMPETITION_END()
		{
		}

		/// <summary>
		/// Both methods are empty, so the packet's type alone carries its meaning.
		/// </summary>
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
		}
		
		#endregion
	}
}
