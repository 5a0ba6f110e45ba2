/*
 * Lists credits shop entries, each shown by a CreditsShopEntryDynamicController.
 */
using UI.List;

namespace Mech.UI.Views.MainMenu.Vendor {
    public class UIListCreditsShopViewController : UIListController<DynamicViews.CreditsShopEntryDynamicController> {
    }
}
