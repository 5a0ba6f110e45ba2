/*
 * Gold collector level templates keyed by int, initially empty.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class GoldCollectorsData
	{
		public Dictionary<int, GoldCollectorTemplate> GoldCollectorList = new Dictionary<int, GoldCollectorTemplate>();
	}
}
