using System;
using System.Collections.Generic;
using UnityEngine;
using Mech.UI;
using Mech.UI.Localization;

namespace Mech.StaticData {
/// <summary>
/// Vendor items keyed by an int, matched against VendorItemTemplate.Id when loaded.
/// </summary>
public class VendorData
{
	// Static Template Data
	public Dictionary<int, VendorItemTemplate> ItemList = new Dictionary<int, VendorItemTemplate>();	

}


public class VendorItemTemplate
{
	public int					Id;							// item number
	public VendorItemType			Type;						// item type
	public int					Count;						// item count
	public PriceType			PriceType;					// purchase price type
	public int					Price;						// price
	/// <summary>
	/// Meaning depends on Type.
	/// </summary>
	public int					ExtraArg;					// additional data
}
}
