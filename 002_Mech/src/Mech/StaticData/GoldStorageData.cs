/*
 * Gold storage templates in a dictionary keyed by int, initially empty.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class GoldStorageData
	{
		public Dictionary<int, GoldStorageTemplate> GoldStorageList = new Dictionary<int, GoldStorageTemplate>();
	}
}
