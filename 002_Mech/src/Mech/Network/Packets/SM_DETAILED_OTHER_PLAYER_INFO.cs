/*
 * Gives detailed information about another player: name, a long user id, last online time, the
 * player's id, a war id and a faction. A list of full mech packets follows these fields. Write and
 * read share that order, with the faction as one byte and the list as a short count followed by
 * its elements.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using Mech.Model.Galaxy;

namespace Mech.Network.Packets
{
	public class SM_DETAILED_OTHER_PLAYER_INFO : Packet
	{
		public string playerName;
		public long facebookId;
		public long lastOnlineTime;
		public long playerOid;
		public long galacticWarOid;
		public Faction gwFaction;
		public FullMechInfoPacket[] mechs;

		#region ReadData & WriteData

		public SM_DETAILED_OTHER_PLAYER_INFO()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			playerName = protocol.ReadString(buffer);
			facebookId = protocol.ReadLong(buffer);
			lastOnlineTime = protocol.ReadLong(buffer);
			playerOid = protocol.ReadLong(buffer);
			galacticWarOid = protocol.ReadLong(buffer);
			gwFaction = (Faction)protocol.ReadEnum(buffer, typeof(Faction));
			// The mech count is read from the buffer as a short right after the faction, and that
			// many nested mech packets follow.
			mechs = new FullMechInfoPacket[buffer.getShort()];

			for(int i = 0; i < mechs.Length; i++){
				mechs[i] = protocol.ReadPacket<FullMechInfoPacket>(buffer);
			}
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteString(buffer, playerName);
			protocol.WriteLong(buffer, facebookId);
			protocol.WriteLong(buffer, lastOnlineTime);
			protocol.WriteLong(buffer, playerOid);
			protocol.WriteLong(buffer, galacticWarOid);
			// The cast keeps the low 8 bits, so gwFaction must fit in 0 to 255.
			protocol.WriteByte(buffer, (byte)gwFaction);
			// mechs must not be null here, because its Length is read; a player with no mechs
			// writes a count of 0.
			protocol.WriteShort(buffer, mechs.Length);

			for(int i = 0; i < mechs.Length; i++){
				protocol.WritePacket(buffer, mechs[i]);
			}
		}
		
		#endregion
	}
}
