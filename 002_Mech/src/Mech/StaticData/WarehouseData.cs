/*
 * Static data holding warehouse templates in a dictionary keyed by int; it starts empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Mech.UI;
using Mech.UI.Localization;
using Mech.Network;

namespace Mech.StaticData {
public class WarehouseData
{
	// Static Template Data
	public Dictionary<int, WarehouseTemplate> WarehouseList = new Dictionary<int, WarehouseTemplate>();	
}

}
