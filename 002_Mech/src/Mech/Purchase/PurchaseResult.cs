/*
 * Result of a purchase: success, general error or an invalid receipt.
 */
namespace Mech.Purchase
{
	public enum PurchaseResult
	{
		SUCCESS,
		ERROR,
		INVALID_RECEIPT
	}
}
