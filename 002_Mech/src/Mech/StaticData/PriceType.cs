/*
 * Currency a price is paid in: diamonds (value 0) or credits.
 */
namespace Mech.StaticData
{
	public enum PriceType
	{
		DIAMONDS,
		CREDITS
	}
}
