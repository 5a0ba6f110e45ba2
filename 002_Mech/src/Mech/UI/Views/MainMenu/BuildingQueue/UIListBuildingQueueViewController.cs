/*
 * Keeps building-queue entries in ascending BuildEndTime order, so the building that finishes
 * soonest comes first and entries with no building (-1) come before those. The sort rule is
 * installed once in the constructor.
 */
using Mech.GameData;
using Mech.Model.Inventory;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using UI.List;
using UnityEngine;

namespace Mech.UI.Views.MainMenu.BuildingQueue {
    public class UIListBuildingQueueViewController : UIListController<BuildingQueueEntryDynamicController> {

        public class BuildingSortRule : SortRule<BuildingQueueEntryDynamicController> {
            protected override int CompareObjects(BuildingQueueEntryDynamicController x, BuildingQueueEntryDynamicController y) {
                return x.BuildEndTime.CompareTo(y.BuildEndTime);
            }
        }

        public UIListBuildingQueueViewController() {
            SetSortRule(new BuildingSortRule(), true);
        }
    }
}
