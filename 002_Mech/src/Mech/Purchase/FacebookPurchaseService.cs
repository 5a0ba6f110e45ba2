using System;
using Mech.SocialPlatforms;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;

namespace Mech.Purchase
{
    /// <summary>
    /// Purchases run the base handling first and then pass the product id to the browser service to
    /// complete.
    /// </summary>
    public class FacebookPurchaseService : PurchaseService
    {
        [Inject]
        private MechPopupService popupService;
        [Inject]
        private BrowserService browserService;

        /// <summary>
        /// Facebook purchases are completed in the browser, so there are no store transactions to
        /// restore or record here, as on Kongregate.
        /// </summary>
        public override void RestoreCompletedTransactions()
        {
            throw new NotImplementedException();
        }

        public override void SetRecordedTransactions(string[] recordedTransactionIds)
        {
            throw new NotImplementedException();
        }

        public override void PurchaseItem(MobileProductId productIdStr)
        {
            base.PurchaseItem(productIdStr);
            browserService.PurchaseItem(productIdStr);
        }
    }
}
