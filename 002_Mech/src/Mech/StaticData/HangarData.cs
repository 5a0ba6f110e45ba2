/*
 * Hangar templates keyed by int in a dictionary, initially empty.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class HangarData
	{
		public Dictionary<int, HangarTemplate> HangarList = new Dictionary<int, HangarTemplate>();
	}
}
