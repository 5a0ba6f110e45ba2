/*
 * Gold storage level data: a capacity and a fixed localized name.
 */
using Mech.UI.Localization;
namespace Mech.StaticData
{
	public class GoldStorageTemplate : ShipFacilityTemplate
	{
		public int Capacity;

		public override LocalizedString Name
		{
			get
			{
				return LocalizedString.STORAGE;
			}
		}
	}
}
