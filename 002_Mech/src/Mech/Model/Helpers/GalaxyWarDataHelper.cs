/*
 * Static helpers that read galactic war state from GameContainer.Player. They report points and
 * conquest progress on the selected ship's current planet, seen from the player's faction or from
 * the other faction, and they also count and look up planets. Every points or progress method
 * branches only on whether the player's side is FACTION_A, so any other side, NONE included, reads
 * the FACTION_B values. Progress is a faction's points divided by the planet's
 * RequiredPointsToConquer. The points and progress calls dereference the current planet, so
 * callers need IsOnPlanet to be true first.
 */
using Assets.Scripts.Mech.Model.Galaxy;
using Mech.GameData;
using Mech.Model.Galaxy;

namespace Mech.Model.Helpers
{
    public class GalaxyWarDataHelper
    {
        public static int GetCurrentPlayerFactionPoints()
        {
            var planet = GetCurrentPlanet();
            var playerFaction = GetCurrentPlayerFaction();

            // A player with Side NONE is not FACTION_A, so this returns FactionBPoints; check
            // IsInGalacticWar if that case matters.
            return playerFaction == Faction.FACTION_A ? planet.FactionAPoints : planet.FactionBPoints;
        }

        public static int GetOtherFactionPoints()
        {
            var planet = GetCurrentPlanet();
            var playerFaction = GetCurrentPlayerFaction();
            return playerFaction == Faction.FACTION_A ? planet.FactionBPoints : planet.FactionAPoints;
        }

        public static float GetCurrentPlayerFactionProgress()
        {
            var playerFaction = GetCurrentPlayerFaction();
            // Goes through GetFactionAProgress/GetFactionBProgress, each of which fetches the
            // current planet again.
            return playerFaction == Faction.FACTION_A ? GetFactionAProgress() : GetFactionBProgress();
        }

        public static float GetOtherFactionProgress()
        {
            var playerFaction = GetCurrentPlayerFaction();
            return playerFaction == Faction.FACTION_A ? GetFactionBProgress() : GetFactionAProgress();
        }

        public static Faction GetCurrentPlayerFaction()
        {
            return GameContainer.Player.GalacticWar.Side;
        }
        
        public static int GetFactionPlanets(Faction faction)
        {
            int number = 0;
            // Scans every planet on each call, so the cost grows with the galaxy size; an empty
            // map gives 0.
            foreach (Planet planet in GameContainer.Player.GalacticWar.Planets.Values)
            {
                if (planet.OwnedBy == faction)
                {
                    number++;
                }
            }
            return number;
        }

        public static float GetFactionAProgress()
        {
            var planet = GetCurrentPlanet();
            // The int points widen to float here, so the division in GetFactionProgres is a float
            // division: 250 points against 1000 required gives 0.25.
            return GetFactionProgres(planet, planet.FactionAPoints);
        }

        public static float GetFactionBProgress()
        {
            var planet = GetCurrentPlanet();
            return GetFactionProgres(planet, planet.FactionBPoints);
        }

        public static float GetFactionProgres(Planet planet, float points)
        {
            // The result is not clamped, so points above the requirement give values over 1.
            // Because this is float division, a zero requirement yields infinity, or NaN when
            // points are also 0, rather than an exception.
            return points / planet.RequiredPointsToConquer;
        }

        public static Planet GetCurrentPlanet()
        {
            // Null when the selected ship is not at a planet; IsOnPlanet is built on exactly that.
            return GameContainer.Player.SelectedShip.CurrentPlanet;
        }

        public static bool IsInGalacticWar()
        {
            return GetCurrentPlayerFaction() != Faction.NONE;
        }

        public static bool IsOnPlanet() 
        {
            return GetCurrentPlanet() != null; 
        }
        
        public static string GetPlanetName(int planetId)
        {
            var planet = GetPlanet(planetId);
            // An unknown id gives an empty string instead of null.
            return planet == null ? string.Empty : planet.GetName();
        }
        
        public static Planet GetPlanet(int planetId)
        {
            // Compares PlanetId on each value rather than using the dictionary key, returning the
            // first match or null when none matches.
            foreach (Planet planet in GameContainer.Player.GalacticWar.Planets.Values)
            {
                if (planet.PlanetId == planetId)
                {
                    return planet;
                }
            }
            return null;
        }
    }
}
