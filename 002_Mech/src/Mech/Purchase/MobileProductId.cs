/*
 * Store product identifiers for diamond packs, one per pack size.
 */
namespace Mech.Purchase
{
    public enum MobileProductId
    {
        DIAMONDS_20,
        DIAMONDS_50,
        DIAMONDS_110,
        DIAMONDS_240,
        DIAMONDS_700,
        DIAMONDS_1500
    }
}
