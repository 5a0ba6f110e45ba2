/*
 * Ship level data; ShipTypeName parses SHIP_ plus Lvl, so Lvl 3 needs a LocalizedString member
 * SHIP_3 or Enum.Parse throws.
 */
using Mech.UI.Localization;
using System;

namespace Mech.StaticData
{
	public class ShipTemplate : BuildingTemplate
	{
		public int SmallTokensPerDay;

		public int MaxCollectors;

		public int MaxStorages;

		public int BuildDrones;

		public override LocalizedString Name
		{
			get { return LocalizedString.SHIP; }
		}

		public LocalizedString ShipTypeName
		{
			get
			{
				return (LocalizedString)Enum.Parse(typeof(LocalizedString), "SHIP_" + Lvl);
			}
		}
	}
}
