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

        public override void PurchaseItem(MobileProductId productIdStr)
        {
            base.PurchaseItem(productIdStr);
            browserService.PurchaseItem(productIdStr);
        }
    }
}
