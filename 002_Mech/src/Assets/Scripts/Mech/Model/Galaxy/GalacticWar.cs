/*
 * Holds the player's view of one galactic war: its time window, the side the player fights for,
 * the end of a join penalty and the planets keyed by integer id. GetPlanetsInConflict filters that
 * planet map by status on each call.
 */
using System.Collections.Generic;
using Mech.Model.Galaxy;

namespace Assets.Scripts.Mech.Model.Galaxy
{
    public class GalacticWar
    {
        public long StartTime;
        public long EndTime;
        public Faction Side;
        public long JoinPenaltyEndTime;
        /// <summary>
        /// The field is readonly, but the dictionary passed to the constructor is stored as the
        /// same instance, so later changes made through either reference show in both.
        /// </summary>
        public readonly Dictionary<int, Planet> Planets;
        public readonly long GalaxyWarId;

        public GalacticWar(long galaxyWarId, long startTime, long endTime, Faction side, long joinPenaltyEndTime, Dictionary<int, Planet> planets)
        {
            this.GalaxyWarId = galaxyWarId;
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.Side = side;
            this.JoinPenaltyEndTime = joinPenaltyEndTime;
            Planets = planets;
        }

        /// <summary>
        /// Builds a new list on each call, in the map's enumeration order, and returns an empty
        /// list when no planet is IN_CONFLICT.
        /// </summary>
        public List<Planet> GetPlanetsInConflict()
        {
            List<Planet> planetsInConflict = new List<Planet>();
            foreach (Planet planet in Planets.Values)
            {
                if (planet.Status == GalacticPlanetsStatus.IN_CONFLICT)
                {
                    planetsInConflict.Add(planet);
                }
            }
            return planetsInConflict;
        }
    }
}
