/*
 * Mech part templates keyed by int, in an initially empty dictionary.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class MechPartsData
	{
		public Dictionary<int, MechPartTemplate> ItemList = new Dictionary<int, MechPartTemplate>();
	}
}
