// Stand-in for the game server: a planet of the running galactic war, with each side's points
// and the points each player has won for his side on it.
using System.Collections.Generic;
using Mech.Model.Galaxy;

namespace GameServer
{
  internal class PlanetState
  {
    internal int PlanetId;
    internal int TemplateId;
    internal bool Hq;
    internal GalacticPlanetsStatus Status;
    internal Faction OwnedBy;
    // The current conflict (or, out of conflict, the protection after the last one).
    internal long StartTime;
    internal long EndTime;
    internal int FactionAPoints;
    internal int FactionBPoints;
    internal readonly List<int> ConnectedPlanetIds = new List<int>();
    internal float X;
    internal float Y;
    // Player oid to the points he won on this planet in the current conflict.
    internal readonly Dictionary<long, int> PlayerPoints = new Dictionary<long, int>();

    internal int PointsOf (Faction side)
    {
      return side == Faction.FACTION_A ? FactionAPoints : side == Faction.FACTION_B ? FactionBPoints : 0;
    }
  }
}
