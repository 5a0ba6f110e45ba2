/*
 * Shared base for store-specific purchase services. It logs purchase-stage and premium-currency
 * analytics, while subclasses start the actual store transaction.
 */
using Mech.Analytics;
using Mech.Network.Packets;
using System;
using Toolbox.DependencyInjection;
using Toolbox.Network.Packets;

namespace Mech.Purchase
{
    public abstract class PurchaseService
    {
        [Inject]
        protected MechAnalyticsService AnalyticsService;

        public abstract void RestoreCompletedTransactions();
        public abstract void SetRecordedTransactions(string[] recordedTransactionIds);

        public virtual void PurchaseItem(MobileProductId productIdStr)
        {
            AnalyticsService.LogPurchaseStageInfo(MobileStoreTransactionState.PROCESSING);
        }

        [PacketListener]
        public void OnSuccessfulPurchase(SM_SUCCESS_PURCHASE_RESPONSE packet)
        {
            // Rebuilds the product enum from the diamond count. For example, a count of 110 gives
            // "DIAMONDS_110". Enum.Parse throws ArgumentException if no member has that name.
            var mobileProductId = (MobileProductId) Enum.Parse(typeof(MobileProductId), "DIAMONDS_" + packet.diamondPurchaseCount);
            AnalyticsService.LogPremiumCurrencyPurchase(mobileProductId.ToString(), "USD", MobileProductIdUtil.GetCostStr(mobileProductId));
        }
    }
}
