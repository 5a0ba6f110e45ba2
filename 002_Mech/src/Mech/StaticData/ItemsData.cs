/*
 * Item templates keyed by int, held in a dictionary that starts empty.
 */
using System.Collections.Generic;

namespace Mech.StaticData { 
	public class ItemsData
	{
		public Dictionary<int, ItemTemplate> ItemList = new Dictionary<int, ItemTemplate>();
	}
}
