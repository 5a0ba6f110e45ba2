// Stand-in for the game server: the game's own packet id table (MechPacketFactory), wired to the
// game's protocol without the client's injector, so both ends share one wire format.
using Mech.Network;
using Toolbox.Network;

namespace GameServer
{
  internal class ServerPacketFactory : MechPacketFactory
  {
    internal ServerPacketFactory ()
    {
      protocol = new ServerProtocol(this);
      Initialize();
    }

    internal Protocol Protocol
    {
      get { return protocol; }
    }
  }
}
