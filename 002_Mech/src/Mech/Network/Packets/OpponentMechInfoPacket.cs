/*
 * Adds max HP, speed and attack to MechInfoPacket. These three ints are written and read before
 * the base fields, so they come ahead of the name, slot and equipped items. Moving the base call
 * would shift every field for the other side.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class OpponentMechInfoPacket : MechInfoPacket
    {
        public int maxHp;
        public int speed;
        public int attack;

        public OpponentMechInfoPacket()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            maxHp = protocol.ReadInt(buffer);
            speed = protocol.ReadInt(buffer);
            attack = protocol.ReadInt(buffer);
            base.ReadPacketData(protocol, buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteInt(buffer, maxHp);
            protocol.WriteInt(buffer, speed);
            protocol.WriteInt(buffer, attack);
            base.WritePacketData(protocol, buffer);
        }
    }
}
