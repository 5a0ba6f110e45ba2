/*
 * Gold collector level data: hourly production rate and capacity, under a fixed localized name.
 */
using Mech.UI.Localization;
namespace Mech.StaticData
{
	public class GoldCollectorTemplate : ShipFacilityTemplate
	{
		public int ProductionRatePerHr;

		public int Capacity;

		public override LocalizedString Name
		{
			get
			{
				return LocalizedString.COLLECTOR;
			}
		}
	}
}
