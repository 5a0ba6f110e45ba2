// Stand-in for the game server: the game's own wire format (DefaultProtocol), given the packet
// factory that the client's injector would give it.
using Toolbox.Network;
using Toolbox.Network.Packets;

namespace GameServer
{
  internal class ServerProtocol : DefaultProtocol
  {
    internal ServerProtocol (PacketFactory packetFactory)
    {
      PacketFactory = packetFactory;
    }
  }
}
