/*
 * Fuel generator level data: fuel cap and regeneration per minute, under a fixed localized name.
 */
using Mech.UI.Localization;
namespace Mech.StaticData
{
	public class FuelGeneratorTemplate : ShipFacilityTemplate
	{
		public int MaxFuel;

		public float FuelRegenPerMin;

		public override LocalizedString Name
		{
			get
			{
				return LocalizedString.SHIP_MENU_FG_NAME;
			}
		}
	}
}
