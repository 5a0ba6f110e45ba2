/*
 * Provides the concrete panels for five facilities of the selected ship: crew quarters, fuel
 * generator, hangar, research center and warehouse. Each subclass of
 * ShipMenuBuilding2DUIController returns its facility from the selected ship and finds the
 * next-level template in the matching static data list. It also builds localized descriptions from
 * template stats and takes its camera and pivot slot from the scene's current ship config. The
 * research center panel adds a button that raises a global request, shows the ship's technology
 * points and listens to upgrade events for its own building.
 */
using System;
using Mech;
using Mech.Model.Ship;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Views;
using Mech.UI.Views.MainMenu;
using Toolbox.DependencyInjection;
using ToolboxScripts.UI;
using UnityEngine;

namespace Views.MainMenu
{
    /// <summary>
    /// Crew quarters panel. Its descriptions show the maximum focus and the focus regeneration rate
    /// after the ship's modifier.
    /// </summary>
    public class ShipMenuCrewQuarters2DUIController : ShipMenuBuilding2DUIController<Mech.Model.Ship.CrewQuarter>
    {
        public ShipMenuCrewQuarters2DUIController() : base()
        {
        }

        protected override global::Mech.Model.Ship.CrewQuarter Building
        {
            // Read on every access, so switching ships changes which building the panel shows
            // without any caching.
            get { return Mech.GameData.GameContainer.Player.SelectedShip.CrewQuarter; }
        }

        protected override Mech.StaticData.ShipFacilityTemplate NextLvlTemplate
        {
            get { return GetNextLvlTemplate(); }
        }

        protected override LocalizedMessage GetDescription()
        {
            Mech.Model.Ship.CrewQuarter building = Building;
            // Current stats come from the building's own template, while the build and upgrade
            // texts use the next level's template instead.
            return  new LocalizedMessage(LocalizedString.SHIP_MENU_CQ_DESCRIPTION, building.Template.MaxFocus, CalculateFocusRegen(building.Template));
        }

        protected override LocalizedMessage GetBuildDescription()
        {
            Mech.StaticData.CrewQuarterTemplate nextTemplate = GetNextLvlTemplate();
            return new LocalizedMessage(LocalizedString.SHIP_MENU_CQ_BUILD_DESCRIPTION, nextTemplate.MaxFocus, CalculateFocusRegen(nextTemplate));
        }

        protected override LocalizedMessage GetUpgradeDescription()
        {
            Mech.StaticData.CrewQuarterTemplate nextTemplate = GetNextLvlTemplate();
            return new LocalizedMessage(LocalizedString.SHIP_MENU_CQ_UPGRADE_DESCRIPTION, nextTemplate.MaxFocus, CalculateFocusRegen(nextTemplate));
        }

        protected override Vector3 GetCameraPivotPosition()
        {
            return mainMenuSceneController.CurrentShipConfig.CrewQuartersSlot.transform.position;
        }

        protected override Camera GetCamera()
        {
            // Read from CurrentShipConfig. InitializeCamera calls this only after checking that
            // the config is not null, and handles a null camera itself.
            return mainMenuSceneController.CurrentShipConfig.CrewQuartersCamera;
        }

        private Mech.StaticData.CrewQuarterTemplate GetNextLvlTemplate()
        {
            // Templates are indexed by level, so the next level's template sits at index lvl+1,
            // and null marks the maximum level when the list has no such entry. Example: a list of
            // 4 entries (levels 0 to 3) with current level 3 gives index 4, which fails the Count
            // check.
            int currLvl = Building.Template.Lvl;
            int nextLvl = currLvl + 1;
            if (sdl.DATA.CrewQuarterData.CrewQuarterList.Count > nextLvl)
            {
                return sdl.DATA.CrewQuarterData.CrewQuarterList[nextLvl];
            }

            return null;
        }

        private double CalculateFocusRegen(Mech.StaticData.CrewQuarterTemplate template)
        {
            // Scales the template rate by the ship's modifier and rounds it to two decimals: 1.1 x
            // 2.333 = 2.5663, times 100 is 256.63, which rounds to 257 and gives 2.57. Math.Round
            // sends exact midpoints to the even value.
            return Math.Round(Mech.GameData.GameContainer.Player.SelectedShip.FocusRegenModifier * template.FocusRegenPerTurn * 100d) / 100d;
        }
    }

    /// <summary>
    /// Fuel generator panel. Its descriptions show the maximum fuel and the fuel regeneration per
    /// minute after the ship's modifier.
    /// </summary>
    public class ShipMenuFuelGenerator2DUIController : ShipMenuBuilding2DUIController<Mech.Model.Ship.FuelGenerator>
    {
        public ShipMenuFuelGenerator2DUIController() : base()
        {
        }

        protected override global::Mech.Model.Ship.FuelGenerator Building
        {
            get { return Mech.GameData.GameContainer.Player.SelectedShip.FuelGenerator; }
        }

        protected override Mech.StaticData.ShipFacilityTemplate NextLvlTemplate
        {
            get { return GetNextLvlTemplate(); }
        }

        protected override LocalizedMessage GetDescription()
        {
            Mech.Model.Ship.FuelGenerator building = Building;
            return new LocalizedMessage(LocalizedString.SHIP_MENU_FG_DESCRIPTION, building.Template.MaxFuel, CalculateFuelRegen(building.Template));
        }

        protected override LocalizedMessage GetBuildDescription()
        {
            Mech.StaticData.FuelGeneratorTemplate nextTemplate = GetNextLvlTemplate();
            return new LocalizedMessage(LocalizedString.SHIP_MENU_FG_BUILD_DESCRIPTION, nextTemplate.MaxFuel, CalculateFuelRegen(nextTemplate));
        }

        protected override LocalizedMessage GetUpgradeDescription()
        {
            Mech.StaticData.FuelGeneratorTemplate nextTemplate = GetNextLvlTemplate();
            return new LocalizedMessage(LocalizedString.SHIP_MENU_FG_UPGRADE_DESCRIPTION, nextTemplate.MaxFuel, CalculateFuelRegen(nextTemplate));
        }

        protected override Vector3 GetCameraPivotPosition()
        {
            return mainMenuSceneController.CurrentShipConfig.FuelGeneratorSlot.transform.position;
        }

        protected override Camera GetCamera()
        {
            return mainMenuSceneController.CurrentShipConfig.FuelGeneratorCamera;
        }

        /// <summary>
        /// Uses the same lookup rule as crew quarters: index lvl+1 in the fuel generator list, or
        /// null past the last level.
        /// </summary>
        private Mech.StaticData.FuelGeneratorTemplate GetNextLvlTemplate()
        {
            int currLvl = Building.Template.Lvl;
            int nextLvl = currLvl + 1;
            if (sdl.DATA.FuelGeneratorData.FuelGeneratorList.Count > nextLvl)
            {
                return sdl.DATA.FuelGeneratorData.FuelGeneratorList[nextLvl];
            }

            return null;
        }

        private double CalculateFuelRegen(Mech.StaticData.FuelGeneratorTemplate template)
        {
            // Applies the same two-decimal rounding as the focus rate, here to FuelRegenPerMin and
            // FuelRegenModifier.
            return Math.Round(Mech.GameData.GameContainer.Player.SelectedShip.FuelRegenModifier * template.FuelRegenPerMin * 100d) / 100d;
        }
    }

    /// <summary>
    /// Hangar panel. Its descriptions show only the maximum power of the current or next level.
    /// </summary>
    public class ShipMenuHangar2DUIController : ShipMenuBuilding2DUIController<Mech.Model.Ship.Hangar>
    {
        public ShipMenuHangar2DUIController() : base()
        {
        }

        protected override global::Mech.Model.Ship.Hangar Building
        {
            get { return Mech.GameData.GameContainer.Player.SelectedShip.Hangar; }
        }

        protected override Mech.StaticData.ShipFacilityTemplate NextLvlTemplate
        {
            get { return GetNextLvlTemplate(); }
        }

        protected override LocalizedMessage GetDescription()
        {
            Mech.Model.Ship.Hangar building = Building;
            return new LocalizedMessage(LocalizedString.SHIP_MENU_HG_DESCRIPTION, building.Template.MaxPower);
        }

        protected override LocalizedMessage GetBuildDescription()
        {
            Mech.StaticData.HangarTemplate nextTemplate = GetNextLvlTemplate();
            return new LocalizedMessage(LocalizedString.SHIP_MENU_HG_BUILD_DESCRIPTION, nextTemplate.MaxPower);
        }

        protected override LocalizedMessage GetUpgradeDescription()
        {
            Mech.StaticData.HangarTemplate nextTemplate = GetNextLvlTemplate();
            return new LocalizedMessage(LocalizedString.SHIP_MENU_HG_UPGRADE_DESCRIPTION, nextTemplate.MaxPower);
        }

        protected override Vector3 GetCameraPivotPosition()
        {
            return mainMenuSceneController.CurrentShipConfig.HangarSlot.transform.position;
        }

        protected override Camera GetCamera()
        {
            return mainMenuSceneController.CurrentShipConfig.HangarCamera;
        }

        /// <summary>
        /// Returns the template at index lvl+1 of the hangar list, or null at the last level.
        /// </summary>
        private Mech.StaticData.HangarTemplate GetNextLvlTemplate()
        {
            int currLvl = Building.Template.Lvl;
            int nextLvl = currLvl + 1;
            if (sdl.DATA.HangarData.HangarList.Count > nextLvl)
            {
                return sdl.DATA.HangarData.HangarList[nextLvl];
            }

            return null;
        }
    }

    /// <summary>
    /// Research center panel. Besides the shared widgets, it wires a research button and a
    /// technology points label.
    /// </summary>
    public class ShipMenuResearchCenter2DUIController : ShipMenuBuilding2DUIController<Mech.Model.Ship.ResearchCenter>
    {
        /// <summary>
        /// Injected dispatcher used for the research button and for this panel's own upgrade
        /// subscriptions.
        /// </summary>
        [Inject]
        private GlobalEventDispatcher ged;

        public ShipMenuResearchCenter2DUIController() : base()
        {
        }

        protected override global::Mech.Model.Ship.ResearchCenter Building
        {
            get { return Mech.GameData.GameContainer.Player.SelectedShip.ResearchCenter; }
        }

        /// <summary>
        /// Uses the same lvl+1 lookup as the other facilities, written inline against the research
        /// center list.
        /// </summary>
        protected override Mech.StaticData.ShipFacilityTemplate NextLvlTemplate
        {
            get {
                int currLvl = Building.Template.Lvl;
                int nextLvl = currLvl + 1;
                if (sdl.DATA.ResearchCentersData.ResearchCenterList.Count > nextLvl)
                {
                    return sdl.DATA.ResearchCentersData.ResearchCenterList[nextLvl];
                }

                return null;
            }
        }

        protected override void OnEnabled()
        {
            // The base runs first, so the shared handlers, widgets and camera are set up before
            // the research button is wired.
            base.OnEnabled();

            UIView.SetButtonHandler(Building2DUIElement.btn_research_center, a => ged.ResearchCenterRequested());
            ged.OnBuildingUpgradeStarted += OnBuildingUpgradeStarted;
            ged.OnBuildingUpgradeFinished += OnBuildingUpgradeFinished;
            UpdateResearchButton();
        }

        protected override void OnDisabled()
        {
            // This panel's own handlers are removed before the base removes the shared ones,
            // mirroring the order in OnEnabled.
            ged.OnBuildingUpgradeStarted -= OnBuildingUpgradeStarted;
            ged.OnBuildingUpgradeFinished -= OnBuildingUpgradeFinished;

            base.OnDisabled();
        }

        protected override void UpdateUI()
        {
            // The base fills the shared widgets first. The technology points label is then set
            // from the selected ship, so every base-triggered refresh also updates it.
            base.UpdateUI();

            UIView.SetLabel(Building2DUIElement.lbl_research_points, Mech.GameData.GameContainer.Player.SelectedShip.TechnologyPoints);
        }

        private void OnBuildingUpgradeStarted(long shipOid, BuildingType buildingType)
        {
            // Reacts only to research center upgrades started on the selected ship.
            if (shipOid == Mech.GameData.GameContainer.Player.SelectedShip.UniqueId)
            {
                if (buildingType == BuildingType.RESEARCH_CENTER)
                {
                    UpdateResearchButton();
                }
            }
        }
        private void OnBuildingUpgradeFinished(global::Mech.Model.Ship.Building building)
        {
            // Compares by reference with the selected ship's research center, unlike the base,
            // which compares UniqueId.
            if (building == Mech.GameData.GameContainer.Player.SelectedShip.ResearchCenter)
            {
                UpdateResearchButton();
            }
        }

        private void UpdateResearchButton()
        {
        }

        private bool IsResearchCenterEnabled()
        {
            // True only when the research center is built (level above 0) and is not under
            // construction.
            Mech.Model.Ship.ResearchCenter researchCenter = Mech.GameData.GameContainer.Player.SelectedShip.ResearchCenter;
            return researchCenter.Template.Lvl > 0 && researchCenter.BuildingStatus == BuildingStatus.Idle;
        }

        protected override LocalizedMessage GetDescription()
        {
            // Research center texts take no parameters.
            return new LocalizedMessage(LocalizedString.SHIP_MENU_RC_DESCRIPTION);
        }

        protected override LocalizedMessage GetBuildDescription()
        {
            return new LocalizedMessage(LocalizedString.SHIP_MENU_RC_BUILD_DESCRIPTION);
        }

        protected override LocalizedMessage GetUpgradeDescription()
        {
            return new LocalizedMessage(LocalizedString.SHIP_MENU_RC_UPGRADE_DESCRIPTION);
        }

        protected override Vector3 GetCameraPivotPosition()
        {
            return mainMenuSceneController.CurrentShipConfig.ResearchCenterSlot.transform.position;
        }

        protected override Camera GetCamera()
        {
            return mainMenuSceneController.CurrentShipConfig.ResearchCenterCamera;
        }
    }

    /// <summary>
    /// Warehouse panel. Its descriptions show the inventory capacity that the current or next level
    /// adds.
    /// </summary>
    public class ShipMenuWarehouse2DUIController : ShipMenuBuilding2DUIController<Mech.Model.Ship.Warehouse>
    {
        public ShipMenuWarehouse2DUIController() : base()
        {
        }

        protected override global::Mech.Model.Ship.Warehouse Building
        {
            get { return Mech.GameData.GameContainer.Player.SelectedShip.Warehouse; }
        }

        protected override Mech.StaticData.ShipFacilityTemplate NextLvlTemplate
        {
            get { return GetNextLvlTemplate(); }
        }

        protected override LocalizedMessage GetDescription()
        {
            Mech.Model.Ship.Warehouse building = Building;
            return new LocalizedMessage(LocalizedString.SHIP_MENU_WH_DESCRIPTION, building.Template.AddInvCapacity);
        }

        protected override LocalizedMessage GetBuildDescription()
        {
            Mech.StaticData.WarehouseTemplate nextTemplate = GetNextLvlTemplate();
            return new LocalizedMessage(LocalizedString.SHIP_MENU_WH_BUILD_DESCRIPTION, nextTemplate.AddInvCapacity);
        }

        protected override LocalizedMessage GetUpgradeDescription()
        {
            Mech.StaticData.WarehouseTemplate nextTemplate = GetNextLvlTemplate();
            return new LocalizedMessage(LocalizedString.SHIP_MENU_WH_UPGRADE_DESCRIPTION, nextTemplate.AddInvCapacity); 
        }

        protected override Vector3 GetCameraPivotPosition()
        {
            return mainMenuSceneController.CurrentShipConfig.WarehouseSlot.transform.position;
        }

        protected override Camera GetCamera()
        {
            return mainMenuSceneController.CurrentShipConfig.WarehouseCamera;
        }

        /// <summary>
        /// Returns the template at index lvl+1 of the warehouse list, or null at the last level.
        /// </summary>
        private Mech.StaticData.WarehouseTemplate GetNextLvlTemplate()
        {
            int currLvl = Building.Template.Lvl;
            int nextLvl = currLvl + 1;
            if (sdl.DATA.WarehouseData.WarehouseList.Count > nextLvl)
            {
                return sdl.DATA.WarehouseData.WarehouseList[nextLvl];
            }

            return null;
        }
    }
}
