/*
 * Holds a static server-shutdown flag, which Connect resets to false.
 */
namespace Mech.Network {
    public class ServerShutdownState {
        public static bool IsInShutdown = false;
    }
}
