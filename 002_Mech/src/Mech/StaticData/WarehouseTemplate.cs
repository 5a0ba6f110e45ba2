using UnityEngine;
using Mech.UI;
using Mech.UI.Localization;

namespace Mech.StaticData {
public class WarehouseTemplate : ShipFacilityTemplate
{
	public int					AddInvCapacity;				// How many more slot in inventory

	/// <summary>
	/// Every warehouse level shares the same localized name.
	/// </summary>
	public override LocalizedString Name {
		get {
			return LocalizedString.SHIP_MENU_WH_NAME;
		}
	}
	
}

}
