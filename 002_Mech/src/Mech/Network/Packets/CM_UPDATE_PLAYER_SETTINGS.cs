/*
 * Carries a batch of setting updates. It sends a short count, then that many nested
 * PlayerSettingPairPacketData entries.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;



namespace Mech.Network.Packets
{
    public class CM_UPDATE_PLAYER_SETTINGS: Packet
    {
        public PlayerSettingPairPacketData[] updates;

        public CM_UPDATE_PLAYER_SETTINGS()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            // A zero count yields an empty array. Entries keep the order in which the writer's
            // loop emitted them.
            updates = new PlayerSettingPairPacketData[buffer.getShort()];
            for (int i = 0; i < updates.Length; i++) {
                updates[i] = protocol.ReadPacket<PlayerSettingPairPacketData>(buffer);
            }
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            // updates must not be null here, because its Length is read with no check.
            protocol.WriteShort(buffer, updates.Length);
            for (int i = 0; i < updates.Length; i++) {
                protocol.WritePacket(buffer, updates[i]);
            }
        }
    }
}
