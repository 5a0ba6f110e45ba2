/*
 * Hangar level data: a power cap and a fixed localized name.
 */
using Mech.UI.Localization;
namespace Mech.StaticData
{
	public class HangarTemplate : ShipFacilityTemplate
	{
		public int MaxPower;

		public override LocalizedString Name
		{
			get
			{
				return LocalizedString.SHIP_MENU_HG_NAME;
			}
		}
	}
}
