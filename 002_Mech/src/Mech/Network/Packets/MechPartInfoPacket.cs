/*
 * Describes one mech part. It carries an item oid and an item id, a colour int, a max level,
 * nested enhancement info and four skill ids. Read and write follow one fixed order, with the
 * nested packet placed between maxLvl and the skill ids.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class MechPartInfoPacket: Packet
    {
        public long itemOid;
        public int itemId;
        public int colorRGB;
        public int maxLvl;
        public MechPartEnhancementInfo enhanceInfo;
        public int passiveSkillId;
        public int activeSkillId0;
        public int activeSkillId1;
        public int activeSkillId2;

        public MechPartInfoPacket()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            itemOid = protocol.ReadLong(buffer);
            itemId = protocol.ReadInt(buffer);
            colorRGB = protocol.ReadInt(buffer);
            maxLvl = protocol.ReadInt(buffer);
            // The nested packet decides how many bytes it uses. The four skill ids after it line
            // up only if MechPartEnhancementInfo reads back exactly what it wrote.
            enhanceInfo = protocol.ReadPacket<MechPartEnhancementInfo>(buffer);    
            passiveSkillId = protocol.ReadInt(buffer);
            activeSkillId0 = protocol.ReadInt(buffer);
            activeSkillId1 = protocol.ReadInt(buffer);
            activeSkillId2 = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, itemOid);
            protocol.WriteInt(buffer, itemId);
            protocol.WriteInt(buffer, colorRGB);
            protocol.WriteInt(buffer, maxLvl);
            protocol.WritePacket(buffer, enhanceInfo);
            // The passive skill id comes first, then the three active skill ids in index order 0,
            // 1, 2. Reordering them on one side would mix up which skill lands in which field.
            protocol.WriteInt(buffer, passiveSkillId);
            protocol.WriteInt(buffer, activeSkillId0);
            protocol.WriteInt(buffer, activeSkillId1);
            protocol.WriteInt(buffer, activeSkillId2);
        }
    }
}
