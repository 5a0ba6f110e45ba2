// Stand-in for the game server: a mech in a battle. Its stats are worked out by the game's own
// part and stat classes (the parts, their levels, their passive skills), so the client shows the
// hit points the server fights with; the damage it has taken lasts for the whole battle.
using System;
using Mech.StaticData;

namespace GameServer
{
  internal class BattleFighter
  {
    internal long Oid;
    internal int Slot;
    internal Mech.Model.MechParts.Mech Mech;
    internal int Damage;
    internal bool Used;

    internal int MaxHp
    {
      get { return Mech.MechStats.TotalHp; }
    }

    internal bool Alive
    {
      get { return Damage < MaxHp; }
    }

    internal int Speed
    {
      get { return Mech.MechStats.TotalSpeed; }
    }

    internal int Evade
    {
      get { return Mech.MechStats.TotalEvasion; }
    }

    internal float CritChance
    {
      get { return Mech.MechStats.TotalCritChance; }
    }

    internal ActiveSkillTemplate[] Skills
    {
      get { return Mech.Pilot.ActiveSkills; }
    }

    internal void Hurt (int dmg)
    {
      Damage = Math.Max(0, Damage + dmg);
    }
  }
}
