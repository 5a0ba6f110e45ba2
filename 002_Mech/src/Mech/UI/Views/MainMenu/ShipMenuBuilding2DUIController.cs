/*
 * Drives the main-menu panel for one facility of the selected ship. Subclasses supply the
 * facility, its next-level template and the camera that renders it, and UpdateUI turns these into
 * level, build-time, requirement and progress widgets. Enabling wires the select button and
 * subscribes to global gold, ship and building events, then refreshes the widgets and binds the
 * facility camera's render texture. Disabling removes the same subscriptions. Building events
 * refresh the panel only when they concern this facility on the selected ship, and a ship spawn
 * binds the camera again.
 */
using Mech;
using Mech.GameData;
using Mech.GameState;
using Mech.Model.Ship;
using Mech.SceneControllers;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.Util;
using Toolbox.DependencyInjection;
using ToolboxScripts;
using ToolboxScripts.UI;
using UI.View;
using UnityEngine;

namespace Mech.UI.Views.MainMenu
{
    public abstract class ShipMenuBuilding2DUIController<T> : SubViewController where T : Model.Ship.Building
    {

        [Inject]
        protected StaticDataLoader sdl;

        [Inject]
        protected MechPopupService popupService;

        [Inject]
        protected ShipResourceService shipResourceService;

        [Inject]
        protected GlobalEventDispatcher globalEventDispatcher;

        [Inject]
        protected MainMenuSceneController mainMenuSceneController;

        protected abstract T Building { get; }

        /// <summary>
        /// Null means the facility has no further level, and UpdateUI then hides the time,
        /// requirement and upgrade labels.
        /// </summary>
        protected abstract ShipFacilityTemplate NextLvlTemplate { get; }


        protected abstract LocalizedMessage GetDescription();

        protected abstract LocalizedMessage GetBuildDescription();

        protected abstract LocalizedMessage GetUpgradeDescription();

        protected abstract Vector3 GetCameraPivotPosition();

        protected abstract Camera GetCamera();


        protected ShipMenuBuilding2DUIController()
        {
            
        }

        protected override void OnEnabled()
        {
            // btn_select opens the details popup for whatever Building returns at click time.
            UIView.SetButtonHandler(Building2DUIElement.btn_select, a => OnClick_Select());
            // Every += here has a matching -= in OnDisabled, and the two lists must stay in step,
            // or a disabled view keeps receiving events.
            globalEventDispatcher.OnGoldStorageChanged += OnGoldStorageChanged;
            globalEventDispatcher.OnSwitchedShip += OnSwitchedShip;
            globalEventDispatcher.OnShipUpgradeFinished += OnShipUpgradeFinished;
            // OnShipChanged reuses the ship-upgrade handler, so any change to the selected ship
            // refreshes the panel and changes to other ships are ignored.
            globalEventDispatcher.OnShipChanged += OnShipUpgradeFinished;
            globalEventDispatcher.OnBuildingUpgradeStarted += OnBuildingUpgradeStarted;
            globalEventDispatcher.OnBuildingChanged += OnBuildingChanged;
            globalEventDispatcher.OnBuildingUpgradeFinished += OnBuildingUpgradeFinished;
            globalEventDispatcher.OnShipSpawned += OnShipSpawned;
            // UpdateUI reads Building, which the subclasses take from the selected ship, so a ship
            // must be selected by the time the view is enabled.
            UpdateUI();
            InitializeCamera();
        }

        protected override void OnDisabled()
        {
            globalEventDispatcher.OnGoldStorageChanged -= OnGoldStorageChanged;
            globalEventDispatcher.OnSwitchedShip -= OnSwitchedShip;
            globalEventDispatcher.OnShipUpgradeFinished -= OnShipUpgradeFinished;
            globalEventDispatcher.OnShipChanged -= OnShipUpgradeFinished;
            globalEventDispatcher.OnBuildingUpgradeStarted -= OnBuildingUpgradeStarted;
            globalEventDispatcher.OnBuildingChanged -= OnBuildingChanged;
            globalEventDispatcher.OnBuildingUpgradeFinished -= OnBuildingUpgradeFinished;
            globalEventDispatcher.OnShipSpawned -= OnShipSpawned;
        }

        private void OnShipSpawned(Ship3DConfig obj)
        {
            // GetCamera reads from the scene's current ship config, so a newly spawned ship needs
            // its camera and render texture bound again.
            InitializeCamera();
        }

        private void OnSwitchedShip()
        {
            UpdateUI();
        }

        private void OnShipUpgradeFinished(Ship ship)
        {
            // Compares by reference against the selected ship, so upgrades of other ships leave
            // the panel unchanged.
            if (IsEnabled && ship == GameContainer.Player.SelectedShip)
            {
                UpdateUI();
            }
        }

        private void OnGoldStorageChanged(GoldStorage storage)
        {
            UpdateUI();
        }

        private void OnBuildingUpgradeFinished(Building building)
        {
            // Matches by UniqueId rather than by reference, so another Building instance with the
            // same id still triggers a refresh.
            if (IsEnabled && building.UniqueId == Building.UniqueId)
            {
                UpdateUI();
            }
        }

        private void OnBuildingChanged(Building building)
        {
            if (IsEnabled && building.UniqueId == Building.UniqueId)
            {
                UpdateUI();
            }
        }

        private void OnBuildingUpgradeStarted(long shipOid, BuildingType buildingType)
        {
            if (IsEnabled)
            {
                // The upgrade-started event carries only a ship id and a building type, so both
                // are compared instead of a building id.
                if (shipOid == GameContainer.Player.SelectedShip.UniqueId)
                {
                    if (buildingType == Building.BuildingType)
                    {
                        UpdateUI();
                    }
                }
            }
        }

        protected virtual void UpdateUI()
        {
            T building = Building;
            int lvl = building.CurrentTemplate.Lvl;

            ShipFacilityTemplate nextTemplate = NextLvlTemplate;

            // Level 0 means the facility is not built yet, and the level label is then hidden.
            bool isBuilt = lvl > 0;
            UIView.ShowElement(Building2DUIElement.lbl_lvl, isBuilt);
            UIView.SetLabel(Building2DUIElement.lbl_lvl, lvl);

            // Starts true, turns false at the maximum level, and while a build runs it holds
            // whether the player's diamonds cover InstantFinishCost.
            bool green = true;

            bool isIdle = building.BuildingStatus == BuildingStatus.Idle;

            UIView.ShowElement(Building2DUIElement.lbl_time, true);
            if (isIdle)
            {
                // At the maximum level there is nothing left to build, so the time, requirement
                // and upgrade hints are all hidden.
                if (nextTemplate == null)
                {
                    UIView.ShowElement(Building2DUIElement.lbl_time, false);
                    UIView.ShowElement(Building2DUIElement.lbl_ship_requirement, false);
                    UIView.ShowElement(Building2DUIElement.lbl_upgrade_available, false);
                    green = false;
                }
                else
                {
                    int cost = nextTemplate.BuildCostGold;
                    int nextLvlReq = nextTemplate.ShipLvlReq;

                    // Example: the next level needs ship level 3 and the ship is level 2, so the
                    // requirement label shows 3 in the NOK scheme and the upgrade hint stays
                    // hidden.
                    bool lvlOk = GameContainer.Player.SelectedShip.Template.Lvl >= nextLvlReq;

                    UIView.ShowElement(Building2DUIElement.lbl_ship_requirement, !lvlOk);
                    UIView.SetLabel(Building2DUIElement.lbl_ship_requirement, nextLvlReq);
                    UIView.SetLabelColorScheme(Building2DUIElement.lbl_ship_requirement, GetColorScheme(lvlOk));

                    UIView.SetLabel(Building2DUIElement.lbl_time, LocalizedString.TIME_0,
                        CalculateBuildTime(nextTemplate));
                    // Idle means no build is running, so the bar is reset to empty while the label
                    // shows the full build time.
                    UIView.SetValue(Building2DUIElement.pb_build, 0f);
                    UIView.ShowElement(Building2DUIElement.lbl_upgrade_available, lvlOk);
                }
            }
            else
            {
                UIView.ShowElement(Building2DUIElement.lbl_ship_requirement, false);
                UIView.ShowElement(Building2DUIElement.lbl_upgrade_available, false);
                // While a build runs, the bar and the remaining-time label come from the
                // building's own progress and timer instead of the next template.
                green = GameContainer.Player.Diamonds >= building.InstantFinishCost;
                UIView.SetValue(Building2DUIElement.pb_build, building.BuildProgress);
                UIView.SetLabel(Building2DUIElement.lbl_time, LocalizedString.TIME_REMAINING_0,
                    building.BuildingTimer);
            }
        }

        private void InitializeCamera()
        {
            if (mainMenuSceneController.CurrentShipConfig != null)
            {
                Camera cam = GetCamera();
                if (cam != null)
                {
                    if (cam.targetTexture == null)
                    {
                        // Created only when the camera has no target texture, so later enables and
                        // ship spawns reuse it. It is 512x512 with a 16-bit depth buffer in RGB565
                        // format.
                        RenderTexture renderTexture = new RenderTexture(512, 512, 16, RenderTextureFormat.RGB565);
                        cam.targetTexture = renderTexture;
                    }

                    // The ship texture element shows whatever the facility camera renders into its
                    // target texture.
                    UIView.SetTexture(Building2DUIElement.texture_ship, cam.targetTexture);


                    //hack to fix culling

                    cam.enabled = false;
                    cam.enabled = true;
                }
            }
        }


        private void OnClick_Select()
        {
            popupService.DisplayShipFacilityDetailsPopup(Building);
        }

        private string GetColorScheme(bool ok)
        {
            return ok ? "POPUP_REQUIREMENT_OK" : "POPUP_REQUIREMENT_NOK";
        }

        private string CalculateBuildTime(ShipFacilityTemplate template)
        {
            // Milliseconds = modifier x minutes x 60 x 1000, truncated by the cast. For example,
            // 0.9 x 10 minutes gives 540000 ms, which is nine minutes.
            return StringUtil.FormatDHMS(
                (long)(GameContainer.Player.SelectedShip.BuildTimeModifier * template.BuildTimeMins * 60d * 1000d),
                false);
        }
    }
}
