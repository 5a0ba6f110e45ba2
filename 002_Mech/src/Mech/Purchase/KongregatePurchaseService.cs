/*
 * Hands purchases off to the browser service after the shared base step, which logs the processing
 * stage. The restore and recorded-transaction operations throw when called.
 */
using System;
using Mech.Analytics;
using Mech.SocialPlatforms;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;

namespace Mech.Purchase
{
    public class KongregatePurchaseService : PurchaseService, InitializeDependency
    {
        [Inject]
        private MechPopupService popupService;
        [Inject]
        private BrowserService browserService;

        public override void RestoreCompletedTransactions()
        {
            throw new NotImplementedException();
        }

        public override void PurchaseItem(MobileProductId productIdStr)
        {
            base.PurchaseItem(productIdStr);
            // Any completion arrives through the base class's packet listener, not through this
            // class.
            browserService.PurchaseItem(productIdStr);
        }

        public override void SetRecordedTransactions(string[] recordedTransactionIds)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Has no setup work; it exists to satisfy the dependency initialization contract.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
