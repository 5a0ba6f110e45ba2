/*
 * Base popup for one building that is being built or upgraded, typed by the building class.
 * SetPopupValues stores the building before the popup is enabled. OnEnabled wires the close,
 * cancel and instant-finish buttons, shows either the building or the upgrading group, and calls
 * UpdateUI, which subclasses may extend. UpdateUI destroys the popup itself once the building
 * turns idle.
 */
using Mech.GameData;
using Mech.GameState;
using Mech.Model.Ship;
using Mech.UI.Views;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.UI.Popup;

namespace Mech.UI.Popup
{
    public abstract class BuildingUnderConstructionPopupController<T> : PopupController where T : Building
    {
        [Inject]
        protected ShipResourceService shipResourceService;
        [Inject]
        protected MechPopupService PopupService;

        protected T building;

        public void SetPopupValues(T building)
        {
            this.building = building;
        }

        protected override void OnEnabled()
        {
            UIView.SetButtonHandler(CollectorUnderConstructionPopupViewElement.btn_close, a => { OnClick_Close(); })
                .SetButtonHandler(CollectorUnderConstructionPopupViewElement.btn_cancel, a => { OnClick_Cancel(); })
                .SetButtonHandler(CollectorUnderConstructionPopupViewElement.btn_instant_finish, a => { OnClick_InstantFinish(); });

            // Exactly one of the two groups is visible, and the building's status chooses which.
            bool isUpgrading = building.BuildingStatus == BuildingStatus.Upgrading;
			UIView.ShowElement(CollectorUnderConstructionPopupViewElement.grp_building, !isUpgrading)
				  .ShowElement(CollectorUnderConstructionPopupViewElement.grp_upgrading, isUpgrading);

            UpdateUI();
        }

        protected virtual void UpdateUI()
        {
            // The current level comes from CurrentTemplate and the target level from
            // BuildingTemplate.
            UIView.SetLabel(CollectorUnderConstructionPopupViewElement.lbl_current_lvl, building.CurrentTemplate.Lvl)
                  .SetLabel(CollectorUnderConstructionPopupViewElement.lbl_new_lvl, building.BuildingTemplate.Lvl)
                  .SetLabel(CollectorUnderConstructionPopupViewElement.lbl_time_remaining, building.BuildingTimer)
				  .SetValue(CollectorUnderConstructionPopupViewElement.pb_upgrade, building.BuildProgress);

            int instantFinishCost = building.InstantFinishCost;

            UIView.SetValue(CollectorUnderConstructionPopupViewElement.lbl_instant_finish_cost, instantFinishCost);

            // This check runs after the labels are set, so one last refresh happens before the
            // popup closes when construction is over.
            if (building.BuildingStatus == BuildingStatus.Idle)
            {
                Destroy();
            }
        }

        private void OnClick_Close()
        {
            Destroy();
        }

        private void OnClick_Cancel()
        {
            Destroy();
        }

        private void OnClick_InstantFinish()
        {
            // The popup is destroyed before the request is made. The request reads the building's
            // current InstantFinishCost and target level at click time.
            Destroy();

            shipResourceService.InstantBuild(building.BuildingType, building.BuildingTemplate.Lvl, building.ShipUniqueId,
                                             building.InstantFinishCost, building.UniqueId);
        }
    }
}
