/*
 * Serializes an item id, a mech id and an equip slot, in that order, as a flat record with no
 * nested packets.
 */
namespace Mech.Network.Packets {
	using Mech.Model.MechParts;
	
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class EquippedMechPartUpdate : Packet {
		
		public long itemOid;
		
		public long mechOid;
		
		public MechPartsEquipSlot equipSlot;
		
		public EquippedMechPartUpdate() {
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.itemOid = protocol.ReadLong(buffer);
			this.mechOid = protocol.ReadLong(buffer);
			this.equipSlot = ((MechPartsEquipSlot)(protocol.ReadEnum(buffer, typeof(MechPartsEquipSlot))));
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, this.itemOid);
			protocol.WriteLong(buffer, this.mechOid);
			// Casting to byte keeps only the low 8 bits, so a slot value above 255 would not come
			// back unchanged.
			protocol.WriteByte(buffer, ((byte)(this.equipSlot)));
		}
	}
}
