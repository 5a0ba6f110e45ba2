/*
 * Ship level templates keyed by int, in an initially empty dictionary.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class ShipData
	{
		public Dictionary<int, ShipTemplate> ShipList = new Dictionary<int, ShipTemplate>();
	}
}
