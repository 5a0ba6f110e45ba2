/*
 * Crew quarter level data: focus cap and per-turn focus regeneration, under a fixed localized
 * name.
 */
using Mech.UI.Localization;
namespace Mech.StaticData
{
	public class CrewQuarterTemplate : ShipFacilityTemplate
	{
		public int MaxFocus;

		public int FocusRegenPerTurn;

		public override LocalizedString Name
		{
			get
			{
				return LocalizedString.SHIP_MENU_CQ_NAME;
			}
		}
	}
}
