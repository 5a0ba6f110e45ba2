/*
 * Crew quarter templates keyed by int, in an initially empty dictionary.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class CrewQuarterData
	{
		public Dictionary<int, CrewQuarterTemplate> CrewQuarterList = new Dictionary<int, CrewQuarterTemplate>();
	}
}
