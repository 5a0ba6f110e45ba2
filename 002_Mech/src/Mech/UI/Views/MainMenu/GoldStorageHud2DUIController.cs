/*
 * Drives the HUD for the gold storage in slot Index of the selected ship. It subscribes to events
 * on enable and unsubscribes on disable. Storage, collector, ship and ship-switch events all lead
 * to UpdateUI, which shows a build prompt, construction progress or an upgrade hint. Unlike the
 * collector HUD it has no collect action, and its UpdateUI is private.
 */
using Mech.Model.Ship;
using Mech.GameState;
using Mech.StaticData;
using Mech.GameData;
using Mech.UI.Views.MainMenu.HUD;
using Toolbox.DependencyInjection;

namespace Mech.UI.Views.MainMenu
{
    public class GoldStorageHud2DUIController : GoldBuildingHud2DUIController
    {
        [Inject]
        private ShipResourceService shipResourceService;
        [Inject]
        private StaticDataHelper staticDataHelper;
        [Inject]
        private StaticDataLoader sdl;

        protected override void OnEnabled()
        {
            base.OnEnabled();
            this.ged.OnGoldCollectorChanged += OnGoldCollectorChanged;
            this.ged.OnGoldStorageChanged += OnGoldStorageChanged;
            this.ged.OnShipChanged += OnShipChanged;
            this.ged.OnSwitchedShip += UpdateUI;
            UpdateUI();
        }

        /// <summary>
        /// Removes exactly the handlers OnEnabled added, so a disabled HUD receives no further
        /// events and repeated cycles do not stack handlers.
        /// </summary>
        protected override void OnDisabled()
        {
            base.OnDisabled();
            this.ged.OnGoldCollectorChanged -= OnGoldCollectorChanged;
            this.ged.OnGoldStorageChanged -= OnGoldStorageChanged;
            this.ged.OnShipChanged -= OnShipChanged;
            this.ged.OnSwitchedShip -= UpdateUI;
        }

        /// <summary>
        /// Any collector change, from any slot, triggers a redraw of this storage HUD.
        /// </summary>
        private void OnGoldCollectorChanged(GoldCollector obj)
        {
            UpdateUI();
        }

        private void OnShipChanged(Ship ship)
        {
            if (GameContainer.Player.SelectedShip == ship)
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// Only the storage in this slot triggers a redraw; the check compares the event's object
        /// with the one GetStorage returns.
        /// </summary>
        private void OnGoldStorageChanged(GoldStorage storage)
        {
            if (storage == GetStorage())
            {
                UpdateUI();
            }
        }

        private void UpdateUI()
        {
            GoldStorage goldStorage = GetStorage();
            if (goldStorage == null)
            {
                // For an empty slot, the build prompt shows only if the ship level reaches the
                // slot requirement; for example, a requirement of 6 with a ship at level 6 shows
                // it.
                int lvlReq = staticDataHelper.GetRequiredShipLvlForStorage(Index);
                bool shipLvlOk = GameContainer.Player.SelectedShip.Template.Lvl >= lvlReq;
                this.UIView.ShowElement(GoldStorageHudUIElement.grp_storage_build, false);
                this.UIView.ShowElement(GoldStorageHudUIElement.grp_storage_not_build, shipLvlOk);
            }
            else
            {
                this.UIView.ShowElement(GoldStorageHudUIElement.grp_storage_not_build, false);
                this.UIView.ShowElement(GoldStorageHudUIElement.grp_storage_build, true);
                // Whether construction is running comes from IsUnderConstruction; the building and
                // upgrading labels then follow BuildingStatus.
                if (goldStorage.IsUnderConstruction)
                {
                    this.UIView.ShowElement(GoldStorageHudUIElement.grp_building, true);
                    this.UIView.ShowElement(GoldStorageHudUIElement.grp_upgrade_available, false);
                    this.UIView.SetLabel(GoldStorageHudUIElement.lbl_timer, goldStorage.BuildingTimer);
                    this.UIView.SetValue(GoldStorageHudUIElement.pb_build, goldStorage.BuildProgress);
                    this.UIView.ShowElement(GoldStorageHudUIElement.lbl_operation_building, goldStorage.BuildingStatus == global::Mech.Model.Ship.BuildingStatus.Building);
                    this.UIView.ShowElement(GoldStorageHudUIElement.lbl_operation_upgrading, goldStorage.BuildingStatus == global::Mech.Model.Ship.BuildingStatus.Upgrading);
                }
                else
                {
                    this.UIView.ShowElement(GoldStorageHudUIElement.grp_building, false);
                    // An idle storage hides the progress group and shows the upgrade hint only
                    // when UpgradeAvailable holds.
                    this.UIView.ShowElement(GoldStorageHudUIElement.grp_upgrade_available, UpgradeAvailable());
                }
            }
        }

        public void ShowTutorialArrow(bool show)
        {
            UIView.ShowElement(GoldStorageHudUIElement.tutorial_arrow, show);
        }

        /// <summary>
        /// Looks up the template at Lvl + 1. For example, if the level-3 template for a level-2
        /// storage needs ship level 5 and 300 gold, the storage counts as upgradable only when both
        /// are met. No next template returns false.
        /// </summary>
        private bool UpgradeAvailable()
        {
            Ship ship = GameContainer.Player.SelectedShip;
            GoldStorage goldStorage = GetStorage();
            if (goldStorage != null)
            {
                GoldStorageTemplate template = goldStorage.Template;
                GoldStorageTemplate nextLvlTemplate;
                if (sdl.DATA.GoldStorageData.GoldStorageList.TryGetValue(template.Lvl + 1, out nextLvlTemplate))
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
        private GoldStorage GetStorage()
        {
            if (GameContainer.Player.SelectedShip.GoldStorages.ContainsKey(Index))
            {
                return GameContainer.Player.SelectedShip.GoldStorages[Index];
            }
            return null;
        }

        protected override System.Enum GetHudGUIElement()
        {
            return GoldStorageHudUIElement.grp_gold_storage_hud;
        }

        protected override UnityEngine.Transform GetHudLocation(Ship3DConfig shipConfig)
        {
            // Anchors the HUD at storage slot Index of the ship's 3D config; GetSlotCount reports
            // how many storage slots that config has.
            return shipConfig.StorageSlots[Index].hudLocation.transform;
        }

        protected override int GetSlotCount(Ship3DConfig shipConfig)
        {
            return shipConfig.StorageSlots.Length;
        }
    }
}
