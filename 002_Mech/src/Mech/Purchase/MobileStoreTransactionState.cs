/*
 * States of a mobile store purchase: processing, three failure kinds, validation, completion and
 * two resume cases.
 */
namespace Mech.Purchase
{
    public enum MobileStoreTransactionState
    {
        PROCESSING,
        FAILED_BY_CANCELLATION,
        FAILED_BY_ERROR,
        FAILED_BY_INVALID_RECEIPT,
        NEEDS_VALIDATION,
        COMPLETED,
        VIEW_DIAMOND_SHOP,
        CONTINUE_FROM_CRASH
    }
}
