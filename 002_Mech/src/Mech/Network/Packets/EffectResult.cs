/*
 * Describes one applied effect and, recursively, the effects it triggered, forming a tree. Each
 * node writes its skill id, mech id, effect byte and value, then a short count and that many child
 * nodes, each serialized the same way. For example, a root with two leaf children writes its
 * header, count 2, then each child's header followed by count 0. Reading rebuilds the tree in the
 * same depth-first order.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Battle.Pvp;

namespace Mech.Network.Packets
{
	public class EffectResult : Packet
	{
		public int skillId;
		public long mechOid;
		public EffectType effect;
		public int value;
		public EffectResult[] executedEffects;

		#region ReadData & WriteData

		public EffectResult()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			skillId = protocol.ReadInt(buffer);
			mechOid = protocol.ReadLong(buffer);
			effect = (EffectType)protocol.ReadEnum(buffer, typeof(EffectType));
			value = protocol.ReadInt(buffer);
			// The array length is read straight from the buffer as a short, and it tells how many
			// nested packets follow.
			executedEffects = new EffectResult[buffer.getShort()];

			for(int i = 0; i < executedEffects.Length; i++){
				executedEffects[i] = protocol.ReadPacket<EffectResult>(buffer);
			}
		}
		
		/// <summary>
		/// executedEffects must not be null when writing, since its Length is read; leaf effects
		/// use an empty array, which writes a count of 0.
		/// </summary>
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteInt(buffer, skillId);
			protocol.WriteLong(buffer, mechOid);
			protocol.WriteByte(buffer, (byte)effect);
			protocol.WriteInt(buffer, value);
			protocol.WriteShort(buffer, executedEffects.Length);

			// Children are written in array order, each one fully, including its own subtree,
			// before the next one begins.
			for(int i = 0; i < executedEffects.Length; i++){
				protocol.WritePacket(buffer, executedEffects[i]);
			}
		}
		
		#endregion
	}
}
