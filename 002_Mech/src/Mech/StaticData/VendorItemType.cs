/*
 * Kinds of vendor offer: build drone, credits or items.
 */
namespace Mech.StaticData
{
	public enum VendorItemType
	{
		BUILD_DRONE,
		CREDITS,
		ITEMS
	}
}
