// Stand-in for the game server: a gold collector on a ship.
namespace GameServer
{
  internal class GoldCollectorState
  {
    internal long Oid;
    internal int Lvl;
    // Gold produced and not yet collected, as of GoldTime (epoch milliseconds).
    internal double Gold;
    internal long GoldTime;
    internal long BuildEndTime;
  }
}
