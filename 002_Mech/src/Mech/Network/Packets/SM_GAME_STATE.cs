/*
 * Carries one game state value, written as a single byte through an int cast and read back with
 * ReadEnum.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Mech.GameState;

namespace Mech.Network.Packets
{
    public class SM_GAME_STATE: Packet
    {
        /// <summary>
        /// GameState.GameState names the type inside Mech.GameState. The qualification stops the
        /// name from resolving to the Mech.GameState namespace itself. Lookup through the enclosing
        /// namespaces reaches that namespace before it reaches any using-imported type.
        /// </summary>
        public GameState.GameState gameState;

        public SM_GAME_STATE()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            gameState = (GameState.GameState) protocol.ReadEnum(buffer, typeof(GameState.GameState));
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteByte(buffer, (byte) (int) gameState);
        }
    }
}
