using Toolbox.Network.Packets;
using Mech.Network.Packets;

namespace Mech.Shutdown {
    public class ShutdownService {

        /// <summary>
        /// Set only from the server's shutdown state packet.
        /// </summary>
        public bool IsShuttingDown;  // Whether we're on the 'shutdown is in progress' msg

        [PacketListener]
        private void OnReceivedShutdown(SM_SET_SHUTDOWN_STATE packet) {
            IsShuttingDown = packet.isShuttingDown;
        }
        
    }
}
