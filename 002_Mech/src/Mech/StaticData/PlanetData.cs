/*
 * Planet templates keyed by int in an initially empty dictionary.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class PlanetData
	{
		public Dictionary<int, PlanetTemplate> PlanetList = new Dictionary<int, PlanetTemplate>();
	}
}
