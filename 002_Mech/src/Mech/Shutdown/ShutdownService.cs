using Toolbox.Network.Packets;
using Mech.Network;
using Mech.Network.Packets;

namespace Mech.Shutdown {
    public class ShutdownService {

        /// <summary>
        /// Set from the server's shutdown state packet; a new connection clears it
        /// (ServerShutdownState).
        /// </summary>
        public bool IsShuttingDown  // Whether we're on the 'shutdown is in progress' msg
        {
            get { return ServerShutdownState.IsInShutdown; }
        }

        [PacketListener]
        private void OnReceivedShutdown(SM_SET_SHUTDOWN_STATE packet) {
            ServerShutdownState.IsInShutdown = packet.isShuttingDown;
        }
        
    }
}
