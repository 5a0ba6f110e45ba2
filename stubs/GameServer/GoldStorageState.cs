// Stand-in for the game server: a gold storage on a ship.
namespace GameServer
{
  internal class GoldStorageState
  {
    internal long Oid;
    internal int Lvl;
    internal int Gold;
    internal long BuildEndTime;
  }
}
