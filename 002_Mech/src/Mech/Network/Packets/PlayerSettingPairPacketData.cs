/*
 * Pairs a PlayerSettingKey with a string value. The key goes out as one byte through an int cast
 * and comes back through ReadEnum. The value stays a plain string, so any parsing is left to the
 * code that reads the setting.
 */
using Toolbox.Network.Packets;
using Toolbox.Network.Buffer;
using Mech.Model.Player.Settings;
using Toolbox.Network;

namespace Mech.Network.Packets
{
    public class PlayerSettingPairPacketData : Packet
    {
        public PlayerSettingKey key;
        public string value;

        public PlayerSettingPairPacketData()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            key = (PlayerSettingKey) protocol.ReadEnum(buffer, typeof(PlayerSettingKey));
            value = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteByte(buffer, (byte) (int) key);
            protocol.WriteString(buffer, value);
        }
    }
}
