/*
 * Extends the mech part info packet with the id of the mech holding the part and the slot it
 * occupies.
 */
namespace Mech.Network.Packets {
	using Mech.Model.MechParts;
	
	using Toolbox.Network;
	using Toolbox.Network.Buffer;
	using Toolbox.Network.Packets;
	
	
	public class EquippedMechPartInfoPacket : MechPartInfoPacket {
		
		public long mechOid;
		
		public MechPartsEquipSlot equipSlot;
		
		public EquippedMechPartInfoPacket() {
		}
		
		/// <summary>
		/// This class's own fields come first and the inherited fields follow, so the base call has
		/// to stay last to match the order used in WritePacketData.
		/// </summary>
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer) {
			this.mechOid = protocol.ReadLong(buffer);
			this.equipSlot = ((MechPartsEquipSlot)(protocol.ReadEnum(buffer, typeof(MechPartsEquipSlot))));
			base.ReadPacketData(protocol, buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer) {
			protocol.WriteLong(buffer, this.mechOid);
			// The slot enum goes out as a single byte, so its values must fit in 0 to 255 to
			// survive the round trip.
			protocol.WriteByte(buffer, ((byte)(this.equipSlot)));
			base.WritePacketData(protocol, buffer);
		}
	}
}
