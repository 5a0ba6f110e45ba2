/*
 * Research center level data, adding only a fixed localized name to the base.
 */
using Mech.UI.Localization;
namespace Mech.StaticData
{
	public class ResearchCenterTemplate : ShipFacilityTemplate
	{
		public override LocalizedString Name
		{
			get
			{
				return LocalizedString.SHIP_MENU_RC_NAME;
			}
		}
	}
}
