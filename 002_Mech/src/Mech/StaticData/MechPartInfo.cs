/*
 * One part slot: item id, item level and a color stored as an int.
 */
using Mech.StaticData;

namespace Mech.StaticData
{
	public class MechPartInfo
	{
		public int ItemId;

		public int ItemLvl;

		public int ColorRgb;
	}
}
