// Stand-in for the game server: an assembled mech on a ship, with the parts equipped in its slots.
using System.Collections.Generic;
using Mech.Model.MechParts;

namespace GameServer
{
  internal class MechState
  {
    internal long Oid;
    internal string Name;
    internal int Slot;
    internal readonly Dictionary<MechPartsEquipSlot, MechPartState> Parts = new Dictionary<MechPartsEquipSlot, MechPartState>();
  }
}
