// Stand-in for the game server: one mech part an account owns (stored or equipped).
namespace GameServer
{
  internal class MechPartState
  {
    internal long Oid;
    internal int ItemId;
    internal int ColorRgb;
    internal int MaxLvl;
    // Enhancement points fed into the part so far; its level follows from the static data.
    internal int FeedPoints;
    internal int PassiveSkillId;
    internal int ActiveSkillId0;
    internal int ActiveSkillId1;
    internal int ActiveSkillId2;
  }
}
