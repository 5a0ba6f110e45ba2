/*
 * UIListController, typed for ConsumableSlotDynamicViewController items, provides all of this
 * list's behaviour.
 */
using Mech.UI.Views.Misc;
using Toolbox.Util;
using UI.View;

namespace Mech.UI.Views.GalacticWar {
    public class UIListConsumablesSlotViewController : UIListController<ConsumableSlotDynamicViewController> {

        public UIListConsumablesSlotViewController() {
        }
    }
}
