/*
 * Describes one planet on the galaxy map: its fixed id, template and map position, plus mutable
 * war state such as status, owner, time window and each faction's points. The name comes from the
 * template. The points needed to conquer the planet are read from client config on each access,
 * and the key depends on whether the planet is an HQ.
 */
using System.Collections.Generic;
using Mech.Config;
using Mech.GameData;
using Mech.Model.Galaxy;
using Mech.StaticData;
using Mech.UI.Localization;
using UnityEngine;

namespace Assets.Scripts.Mech.Model.Galaxy
{
    public class Planet
    {
        /// <summary>
        /// Starts empty and is not filled by the constructor; the list instance stays fixed while
        /// its contents can change.
        /// </summary>
        public readonly List<Planet> ConnectedPlanets = new List<Planet>();

        public readonly int PlanetId;
        public readonly PlanetTemplate Template;

        public bool Hq;

        public GalacticPlanetsStatus Status;
        public Faction OwnedBy;
        public long StartTime;
        public long EndTime;
        /// <summary>
        /// Running point totals for the two factions; compare them with RequiredPointsToConquer to
        /// judge conquest progress.
        /// </summary>
        public int FactionAPoints;
        public int FactionBPoints;

        public readonly Vector2 PlanetPosition;

        public Planet(int planetId, PlanetTemplate template, bool hq,
            GalacticPlanetsStatus status,
            Faction ownedBy, long startTime, long endTime,
            int factionAPoints, int factionBPoints, Vector2 planetPosition)
        {
            this.PlanetId = planetId;
            this.Template = template;
            this.Hq = hq;
            this.Status = status;
            this.OwnedBy = ownedBy;
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.FactionAPoints = factionAPoints;
            this.FactionBPoints = factionBPoints;
            this.PlanetPosition = planetPosition;
        }

        public string GetName()
        {
            return Template.Name;
        }

        /// <summary>
        /// Not cached: a change to Hq or to the client config value takes effect on the next read.
        /// For example, an HQ planet reads PLANET_POINTS_TO_CONQUER_HQ.
        /// </summary>
        public int RequiredPointsToConquer
        {
            get
            {
                return Hq ? GameContainer.ClientConfig.Get<int>(ClientConfigKey.PLANET_POINTS_TO_CONQUER_HQ)
                    : GameContainer.ClientConfig.Get<int>(ClientConfigKey.PLANET_POINTS_TO_CONQUER);
            }
        }

        /// <summary>
        /// Returns the template name, so a planet prints by its name in string formatting and logs.
        /// </summary>
        public override string ToString()
        {
            return GetName();
        }
    }
}
