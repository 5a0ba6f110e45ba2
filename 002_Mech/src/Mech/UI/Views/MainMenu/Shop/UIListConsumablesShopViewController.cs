/*
 * Lists consumable shop items, each shown by a ConsumablesShopItemDynamicController.
 */
using UI.List;

namespace Mech.UI.Views.MainMenu.Shop {
    public class UIListConsumablesShopViewController : UIListController<ConsumablesShopItemDynamicController> {
    }
}
