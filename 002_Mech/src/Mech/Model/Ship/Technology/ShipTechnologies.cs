/*
 * Holds technology templates keyed by int; each instance starts with an empty dictionary.
 */
using System.Collections.Generic;
using Mech.StaticData;

namespace Mech.Model.Ship.Technology
{
    public class ShipTechnologies
    {
        public Dictionary<int, TechnologyTemplate> Technologies = new Dictionary<int, TechnologyTemplate>();

        public ShipTechnologies()
        {
        }
    }
}
