/*
 * Drives the HUD for the gold collector in slot Index of the selected ship. OnEnabled subscribes
 * to collector, ship and ship-switch events, OnDisabled removes the same handlers, and each event
 * leads back to UpdateUI. UpdateUI picks one of three states: no collector, where a build prompt
 * is offered if the ship level allows; idle, with a collect button and fill bar or an upgrade
 * hint; or building or upgrading, with a timer and progress bar. A click on collect either
 * requests collection through ShipResourceService and raises OnCollectGold, or opens the upgrade
 * view for the slot.
 */
using System;
using Mech.Model.Ship;
using UnityEngine;
using Mech.GameState;
using Mech.StaticData;
using Mech.GameData;
using Mech.SceneControllers;
using Mech.UI.Views.MainMenu.HUD;
using Toolbox.DependencyInjection;

namespace Mech.UI.Views.MainMenu
{
    public class GoldCollectorHud2DUIController : GoldBuildingHud2DUIController
    {
        /// <summary>
        /// Gold needed before collection is offered. Below it, collection appears only when
        /// AlwaysDisplayCollectIcon is set and gold is above zero.
        /// </summary>
        public const int GOLD_IN_COLLECTOR_TO_DISPLAY_COLLECTION = 5;
        [Inject]
        private ShipResourceService shipResourceService;
        [Inject]
        private MainMenuSceneController mainMenuSceneController;
        [Inject]
        private StaticDataHelper staticDataHelper;
        [Inject]
        private StaticDataLoader sdl;
        public Action OnCollectGold;

        /// <summary>
        /// Lets any positive amount under the threshold show the collect button; for example, 3
        /// gold shows it only when this is true.
        /// </summary>
        public bool AlwaysDisplayCollectIcon { get; set; }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            this.UIView.SetButtonHandler(GoldCollectorHudUIElement.btn_collect, a => OnClick_Collect());
            this.ged.OnGoldCollectorChanged += OnGoldCollectorChanged;
            this.ged.OnShipChanged += OnShipChanged;
            this.ged.OnSwitchedShip += UpdateUI;
            UpdateUI();
        }

        /// <summary>
        /// Each handler added in OnEnabled is removed here, so repeated enable and disable cycles
        /// do not stack duplicate subscriptions.
        /// </summary>
        protected override void OnDisabled()
        {
            base.OnDisabled();
            this.ged.OnGoldCollectorChanged -= OnGoldCollectorChanged;
            this.ged.OnShipChanged -= OnShipChanged;
            this.ged.OnSwitchedShip -= UpdateUI;

        }

        /// <summary>
        /// Refreshes for any collector change, not only a change to the collector in this slot.
        /// </summary>
        private void OnGoldCollectorChanged(GoldCollector collector)
        {
                UpdateUI();
        }

        /// <summary>
        /// Changes to ships other than the selected one are ignored.
        /// </summary>
        private void OnShipChanged(Ship ship)
        {
            if (GameContainer.Player.SelectedShip == ship)
            {
                UpdateUI();
            }
        }

        public void UpdateUI()
        {
            GoldCollector collector = GetCollector();
            if (collector == null)
            {
                // With no collector in this slot, the build prompt shows only if the ship level
                // reaches the slot's requirement. For example, a requirement of 4 with a ship at
                // level 3 hides both groups.
                int lvlReq = staticDataHelper.GetRequiredShipLvlForCollector(Index);
                bool enoghLvl = GameContainer.Player.SelectedShip.Template.Lvl >= lvlReq;
                UIView.ShowElement(GoldCollectorHudUIElement.grp_collector_build, false);
                UIView.ShowElement(GoldCollectorHudUIElement.grp_collector_not_build, enoghLvl);
            }
            else
            {
                UIView.ShowElement(GoldCollectorHudUIElement.grp_collector_build, true);
                UIView.ShowElement(GoldCollectorHudUIElement.grp_collector_not_build, false);
                if (collector.BuildingStatus == global::Mech.Model.Ship.BuildingStatus.Idle)
                {
                    float gold = collector.Gold;
                    float goldCap = collector.Template.Capacity;
                    UIView.ShowElement(GoldCollectorHudUIElement.grp_building, false);
                    // This is the same rule OnClick_Collect uses, without its storage-space check.
                    if ((gold >= GOLD_IN_COLLECTOR_TO_DISPLAY_COLLECTION) || (AlwaysDisplayCollectIcon && gold > 0))
                    {
                        UIView.ShowElement(GoldCollectorHudUIElement.grp_upgrade_available, false);
                        UIView.ShowElement(GoldCollectorHudUIElement.lbl_collected_count, false);
                        UIView.ShowElement(GoldCollectorHudUIElement.btn_collect, true);
                        UIView.SetAlpha(GoldCollectorHudUIElement.btn_collect, 1f, 1f);
                        UIView.SetAlpha(GoldCollectorHudUIElement.pb_gold_collection, 1f, 1f);
                        // The fill is gold over capacity; for example, 50 of 200 gives 0.25.
                        UIView.SetValue(GoldCollectorHudUIElement.pb_gold_collection, gold / goldCap);
                    }
                    else
                    {
                        UIView.ShowElement(GoldCollectorHudUIElement.grp_upgrade_available, UpgradeAvailable());
                        // Below the threshold, the button and bar are set to zero alpha as well as
                        // hidden, and the upgrade hint follows UpgradeAvailable.
                        UIView.SetAlpha(GoldCollectorHudUIElement.btn_collect, 0f, 0f);
                        UIView.SetAlpha(GoldCollectorHudUIElement.pb_gold_collection, 0f, 0f);
                        UIView.ShowElement(GoldCollectorHudUIElement.btn_collect, false);				
                    }
                }
                else
                {
                    UIView.ShowElement(GoldCollectorHudUIElement.grp_upgrade_available, false);
                    UIView.ShowElement(GoldCollectorHudUIElement.btn_collect, false);
                    UIView.ShowElement(GoldCollectorHudUIElement.grp_building, true);
                    // Any non-idle status shows the timer and progress bar; the building and
                    // upgrading labels each show only for their own status.
                    UIView.SetLabel(GoldCollectorHudUIElement.lbl_timer, collector.BuildingTimer);
                    UIView.SetValue(GoldCollectorHudUIElement.pb_build, collector.BuildProgress);
                    UIView.ShowElement(GoldCollectorHudUIElement.lbl_operation_building, collector.BuildingStatus == global::Mech.Model.Ship.BuildingStatus.Building);
                    UIView.ShowElement(GoldCollectorHudUIElement.lbl_operation_upgrading, collector.BuildingStatus == global::Mech.Model.Ship.BuildingStatus.Upgrading);
                }
            }
        }

        public void ShowTutorialArrow(bool show)
        {
            UIView.ShowElement(GoldCollectorHudUIElement.tutorial_arrow, show);
        }

        /// <summary>
        /// Collects only when the display threshold is met and the selected ship has storage space.
        /// Otherwise, for example with 10 gold and zero space, it opens the upgrade view for this
        /// slot.
        /// </summary>
        public void OnClick_Collect()
        {
            GoldCollector collector = GetCollector();
            float gold = collector.Gold;
            if ((gold >= GOLD_IN_COLLECTOR_TO_DISPLAY_COLLECTION || (AlwaysDisplayCollectIcon && gold > 0)) && GameContainer.Player.SelectedShip.SpaceInGoldStorages > 0)
            {
                CollectGold();
            }
            else
            {
                this.mainMenuSceneController.DisplayCollectorUpgradeView(this.Index);
            }
        }

        private void CollectGold()
        {
            GoldCollector collector = GetCollector();
            // The count-up label animates from 0 to the smaller of collector gold and free
            // storage; for example, 120 gold with 80 space counts to 80. It is set before the
            // collection request, so it uses the amounts as they stand before collecting.
            UIValueEffect lcc = this.UIView.GetComponent<UIValueEffect>(GoldCollectorHudUIElement.lbl_collected_count);
            lcc.CurrentValue = 0f;
            lcc.TargetValue = Mathf.Min((float)collector.Gold, (float)GameContainer.Player.SelectedShip.SpaceInGoldStorages);
            this.UIView.ShowElement(GoldCollectorHudUIElement.lbl_collected_count, true);
            this.shipResourceService.CollectGold(collector.UniqueId);
            if (OnCollectGold != null)
            {
                OnCollectGold();
            }
        }

        /// <summary>
        /// Returns true only if a next-level template exists at Lvl + 1 and the ship meets both its
        /// level requirement and its gold cost. A collector with no next-level template returns
        /// false.
        /// </summary>
        protected bool UpgradeAvailable()
        {
            Ship ship = GameContainer.Player.SelectedShip;
            GoldCollector collector = GetCollector();
            if (collector != null)
            {
                GoldCollectorTemplate template = collector.Template;
                GoldCollectorTemplate nextLvlTemplate;
                if (sdl.DATA.GoldCollectorsData.GoldCollectorList.TryGetValue(template.Lvl + 1, out nextLvlTemplate))
                {
                    int shipLvlReq = nextLvlTemplate.ShipLvlReq;
                    bool shipLevel = ship.Template.Lvl >= shipLvlReq;
                    bool gold = ship.GoldInStorages >= nextLvlTemplate.BuildCostGold;
                    return shipLevel && gold;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null for an empty slot instead of reading a missing key.
        /// </summary>
        private GoldCollector GetCollector()
        {
            if (GameContainer.Player.SelectedShip.GoldCollectors.ContainsKey(Index))
            {
                return GameContainer.Player.SelectedShip.GoldCollectors[Index];
            }
            return null;
        }

        protected override Enum GetHudGUIElement()
        {
            return GoldCollectorHudUIElement.grp_collector_hud;
        }

        protected override Transform GetHudLocation(Ship3DConfig shipConfig)
        {
            // Anchors the HUD to the hudLocation of collector slot Index in the ship's 3D config;
            // GetSlotCount reports how many collector slots that config has.
            return shipConfig.CollectorSlots[Index].hudLocation.transform;
        }

        protected override int GetSlotCount(Ship3DConfig shipConfig)
        {
            return shipConfig.CollectorSlots.Length;
        }
    }
}
