/*
 * Shows a details popup for one ship facility: a ship, gold collector, gold storage, research
 * center, crew quarters, fuel generator, warehouse or hangar. It lists current and next-level
 * stats, build or upgrade time and cost, construction progress, and buttons to build, upgrade or
 * speed up. A caller picks either an existing building or just a type plus a slot index through a
 * public SetPopupValues overload. UpdateUI then redraws everything from that state, and it runs
 * again on enable and whenever the dispatcher reports a change to the tracked building. Next-level
 * data is looked up in static data by level, and a missing entry means max level. Button clicks go
 * to ShipResourceService, and their results come back only as dispatcher events.
 */
using System;
using System.Collections.Generic;
using Mech.Config;
using Mech.GameData;
using Mech.GameState;
using Mech.Model.Ship;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.UI.Views;
using Mech.Util;
using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;
using UnityEngine;

namespace Mech.UI.Popup
{
    public class ShipFacilityDetailsPopupController : PopupController
    {
        /// <summary>
        /// Maps a stat row index (0 to 3) to that row's four view elements. UpdateStats indexes
        /// this with every position of the array GetStatInfos returns, so its keys must cover all
        /// four positions that array always has.
        /// </summary>
        private static Dictionary<int, StatSlotInfo> StatSlots = new Dictionary<int, StatSlotInfo>()
        {
            {0, new StatSlotInfo() {name = ShipFacilityDetailsElement.lbl_stat_name_0, currentValue = ShipFacilityDetailsElement.lbl_stat_current_value_0, nextLvlValue = ShipFacilityDetailsElement.lbl_stat_next_value_0, arrow = ShipFacilityDetailsElement.sprite_arrow_0}},
            {1, new StatSlotInfo() {name = ShipFacilityDetailsElement.lbl_stat_name_1, currentValue = ShipFacilityDetailsElement.lbl_stat_current_value_1, nextLvlValue = ShipFacilityDetailsElement.lbl_stat_next_value_1, arrow = ShipFacilityDetailsElement.sprite_arrow_1}},
            {2, new StatSlotInfo() {name = ShipFacilityDetailsElement.lbl_stat_name_2, currentValue = ShipFacilityDetailsElement.lbl_stat_current_value_2, nextLvlValue = ShipFacilityDetailsElement.lbl_stat_next_value_2, arrow = ShipFacilityDetailsElement.sprite_arrow_2}},
            {3, new StatSlotInfo() {name = ShipFacilityDetailsElement.lbl_stat_name_3, currentValue = ShipFacilityDetailsElement.lbl_stat_current_value_3, nextLvlValue = ShipFacilityDetailsElement.lbl_stat_next_value_3, arrow = ShipFacilityDetailsElement.sprite_arrow_3}}
        };

        public override string ViewFilePath
        {
            get { return "Popups/ShipFacilityDetailsPopup"; }
        }

        [Inject]
        private StaticDataLoader sdl;

        [Inject]
        private ShipResourceService shipResourceService;

        [Inject]
        private StaticDataHelper sdh;
        [Inject] private GlobalEventDispatcher Dispatcher;
        [Inject] private MechPopupService popup;

        /// <summary>
        /// The building being shown. It is null when the popup was opened with only a type for an
        /// empty slot. Most helpers then treat the building as level 0 with no current template.
        /// </summary>
        private Building building;
        /// <summary>
        /// Slot index. It names an unbuilt ship, picks the ship gold and diamond price keys, and is
        /// passed on for the ship level required by a first collector or storage. It stays 0 when a
        /// concrete building was given.
        /// </summary>
        private int index;
        private BuildingType type;

        /// <summary>
        /// Set only in type-only mode. While building is null, it decides whether a building
        /// reported by the dispatcher is the one this popup should start showing.
        /// </summary>
        private Func<Building, bool> RequestedBuildingChecker;

        /// <summary>
        /// Stays false until a SetPopupValues overload runs, so UpdateUI does nothing when
        /// OnEnabled fires before any data has been set.
        /// </summary>
        private bool dataInitialized;

        /// <summary>
        /// Type-only entry for an empty slot. The building starts as null and may be filled in
        /// later by OnBuildingChanged once the checker accepts a changed building.
        /// </summary>
        public void SetPopupValues(BuildingType type, Func<Building,bool> RequestedBuildingChecker, int index = 0)
        {
            SetPopupValues(type, null, RequestedBuildingChecker, index);
        }

        /// <summary>
        /// Takes the type from the building itself and passes no checker, so the popup stays bound
        /// to this one instance. The index keeps its default of 0.
        /// </summary>
        public void SetPopupValues(Building building)
        {
            SetPopupValues(building.BuildingType, building, null);
        }

        /// <summary>
        /// All fields are stored before UpdateUI because it reads every one of them. If the view
        /// does not exist yet, UpdateUI returns early and OnEnabled redraws later.
        /// </summary>
        private void SetPopupValues(BuildingType type, Building building, Func<Building, bool> RequestedBuildingChecker, int index = 0)
        {
            this.building = building;
            this.type = type;
            this.dataInitialized = true;
            this.RequestedBuildingChecker = RequestedBuildingChecker;

            this.index = index;

            UpdateUI();
        }

        /// <summary>
        /// Handlers are attached on every enable. The UpdateUI call here covers the case where
        /// SetPopupValues ran while the view was not yet available.
        /// </summary>
        protected override void OnEnabled()
        {
            base.OnEnabled();
            RegisterUIEventHandlers();
            RegisterDispatcherEventHandlers();
            UpdateUI();
        }

        /// <summary>
        /// Detaches from the dispatcher so game events no longer redraw this popup while it is
        /// disabled.
        /// </summary>
        protected override void OnDisabled()
        {
            base.OnDisabled();
            UnRegisterDispatcherEventHandlers();
        }

        /// <summary>
        /// All four events carry the changed Building, so they share one handler that filters out
        /// unrelated buildings. This list must match the removals in
        /// UnRegisterDispatcherEventHandlers one for one, or a handler stays attached after
        /// disable.
        /// </summary>
        private void RegisterDispatcherEventHandlers()
        {
            Dispatcher.OnGoldStorageChanged += OnBuildingChanged;
            Dispatcher.OnGoldCollectorChanged += OnBuildingChanged;
            Dispatcher.OnShipChanged += OnBuildingChanged;
            Dispatcher.OnBuildingChanged += OnBuildingChanged;
        }

        private void UnRegisterDispatcherEventHandlers()
        {
            Dispatcher.OnGoldStorageChanged -= OnBuildingChanged;
            Dispatcher.OnGoldCollectorChanged -= OnBuildingChanged;
            Dispatcher.OnShipChanged -= OnBuildingChanged;
            Dispatcher.OnBuildingChanged -= OnBuildingChanged;
        }

        /// <summary>
        /// There are two cases. A change to the shown building just redraws. In type-only mode with
        /// nothing bound yet, the checker may adopt the changed building; after that only that
        /// instance's changes matter. Example: the popup opens on an empty collector slot and the
        /// player builds one. OnGoldCollectorChanged then delivers the new collector, the checker
        /// returns true, and the popup now shows its construction progress.
        /// </summary>
        private void OnBuildingChanged(Building changedBuilding)
        {
            if (changedBuilding == building)
            {
                UpdateUI();
            }
            else if (building == null && RequestedBuildingChecker != null)
            {
                if(RequestedBuildingChecker(changedBuilding))
                {
                    building = changedBuilding;
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// The speed-up handler is wrapped in a lambda because OnClickedSpeedUp takes no UIElement
        /// argument.
        /// </summary>
        private void RegisterUIEventHandlers()
        {
            this.UIView.SetButtonHandler(ShipFacilityDetailsElement.btn_close, OnClickedClose);
            this.UIView.SetButtonHandler(ShipFacilityDetailsElement.btn_credits_build, OnClickedBuildWithCredits);
            this.UIView.SetButtonHandler(ShipFacilityDetailsElement.btn_diamonds_build, OnClickedBuildWithDiamonds);
            this.UIView.SetButtonHandler(ShipFacilityDetailsElement.btn_diamonds_speedup, a => OnClickedSpeedUp());
        }

        /// <summary>
        /// Acts only for a ship slot that is not built yet; for every other case the click does
        /// nothing. The diamond price is shown in a confirmation first, and the purchase runs only
        /// in the confirm callback. The new ship's name counts existing ships: with one ship owned
        /// it becomes "Ship-2".
        /// </summary>
        private void OnClickedBuildWithDiamonds(UIElement obj)
        {
            if (type == BuildingType.SHIP && !IsBuilt())//ship buy only
            {
                popup.DisplayDiamondSpendConfirm(GetShipBuildCostDiamonds(), LocalizedString.SHIP, Analytics.DiamondPurchaseInitiator.PURCHASE_SHIP, () =>
                {
                    shipResourceService.BuildShip(GameContainer.Player.SelectedShip, "Ship-" + (GameContainer.Player.Ships.Count + 1), true);
                });
            }
        }

        /// <summary>
        /// Guarded because building is null in type-only mode and while idle. The call passes the
        /// building's current template level, owning ship, diamond cost and unique id as they are
        /// at click time.
        /// </summary>
        private void OnClickedSpeedUp()
        {
            if (IsUnderConstruction())
            {
                shipResourceService.InstantBuild(building.BuildingType, building.BuildingTemplate.Lvl, building.ShipUniqueId, building.InstantFinishCost, building.UniqueId);
            }
        }

        /// <summary>
        /// Ship, collector and storage choose between build and upgrade with IsBuilt. Every other
        /// type always goes to UpgradeBuilding with just the type and selected ship. The upgrade
        /// branches read building.UniqueId, which is safe only because IsBuilt returns true only
        /// for a non-null building.
        /// </summary>
        private void OnClickedBuildWithCredits(UIElement obj)
        {
            switch (type)
            {
                case BuildingType.SHIP:
                    if (IsBuilt())
                    {
                        shipResourceService.UpgradeShip(GameContainer.Player.SelectedShip);
                    }
                    else
                    {
                        shipResourceService.BuildShip(GameContainer.Player.SelectedShip, "Ship-" + (GameContainer.Player.Ships.Count + 1), false);
                    }
                    break;
                case BuildingType.GOLD_COLLECTOR:
                    if (IsBuilt())
                    {
                        shipResourceService.UpgradeCollector(GameContainer.Player.SelectedShip,building.UniqueId);
                    }
                    else
                    {
                        shipResourceService.BuildCollector(GameContainer.Player.SelectedShip);
                    }
                    break;
                case BuildingType.GOLD_STORAGE:
                    if (IsBuilt())
                    {
                        shipResourceService.UpgradeStorage(GameContainer.Player.SelectedShip, building.UniqueId);
                    }
                    else
                    {
                        shipResourceService.BuildStorage(GameContainer.Player.SelectedShip);
                    }
                    break;
                default:
                    shipResourceService.UpgradeBuilding(type, GameContainer.Player.SelectedShip);
                    break;
            }
        }

        private void OnClickedClose(UIElement obj)
        {
            Destroy();
        }

        /// <summary>
        /// Returns early until both the view exists and data has been set. It draws the header and
        /// stats first, then either the progress group (timer and speed-up cost) or the idle group
        /// (action label, time, cost and requirements).
        /// </summary>
        private void UpdateUI()
        {
            if (UIView == null || !dataInitialized)
            {
                return;
            }
            UpdateSprite();
            UpdateFacilityName();
            UpdateLevel();
            UpdateFacilityDescription();
            UpdateStats();

            // The idle and in-progress groups are shown as an exact pair, so exactly one of them
            // is ever visible.
            bool isUnderConstruction = IsUnderConstruction();
            UIView.ShowElement(ShipFacilityDetailsElement.grp_idle, !isUnderConstruction);
            UIView.ShowElement(ShipFacilityDetailsElement.grp_build_in_progress, isUnderConstruction);

            if (IsUnderConstruction())
            {
                UpdateBuildProgress();
                UpdateSpeedUpButton();

            }
            else
            {
                // Once the building counts as built, the action label reads as an upgrade. A first
                // build still in progress at level 1 does not count as built.
                UIView.SetLabel(ShipFacilityDetailsElement.lbl_building_upgrading, IsBuilt() ? LocalizedString.FACILITY_UPGRADE : LocalizedString.FACILITY_BUILD);
                UpdateBuildTime();
                UpdateBuildCostAndRequirements();
            }
        }

        /// <summary>
        /// Level 0 means no building or an unbuilt level-0 template, and the level label is hidden
        /// for it.
        /// </summary>
        private void UpdateLevel()
        {
            int lvl = GetCurrentLevel();
            UIView.ShowElement(ShipFacilityDetailsElement.lbl_lvl, lvl > 0);
            UIView.SetLabel(ShipFacilityDetailsElement.lbl_lvl, lvl);
        }

        private void UpdateFacilityDescription()
        {
            UIView.SetLabel(ShipFacilityDetailsElement.lbl_description, GetDescriptionByType());
        }

        /// <summary>
        /// An unbuilt ship slot is named from its index, so index 1 gives "Ship-2". A built ship
        /// shows its template's type name, and the cast relies on a SHIP-type building always being
        /// a Ship. Other types use a fixed localized name.
        /// </summary>
        private void UpdateFacilityName()
        {
            if (type == BuildingType.SHIP)
            {
                if (building == null)
                {
                    UIView.SetLabel(ShipFacilityDetailsElement.lbl_name, "Ship-" + (index + 1));
                }
                else
                {
                    UIView.SetLabel(ShipFacilityDetailsElement.lbl_name, ((Mech.Model.Ship.Ship)building).Template.ShipTypeName);
                }
            }
            else
            {
                UIView.SetLabel(ShipFacilityDetailsElement.lbl_name, GetNameByType());
            }
        }

        /// <summary>
        /// Each known type turns on exactly one sprite and hides the rest. A type not listed here
        /// shows no sprite.
        /// </summary>
        private void UpdateSprite()
        {
            UIView.ShowElement(ShipFacilityDetailsElement.sprite_ship, type == BuildingType.SHIP);
            UIView.ShowElement(ShipFacilityDetailsElement.sprite_collector, type == BuildingType.GOLD_COLLECTOR);
            UIView.ShowElement(ShipFacilityDetailsElement.sprite_storage, type == BuildingType.GOLD_STORAGE);
            UIView.ShowElement(ShipFacilityDetailsElement.sprite_research_center, type == BuildingType.RESEARCH_CENTER);
            UIView.ShowElement(ShipFacilityDetailsElement.sprite_crew_quarter, type == BuildingType.CREW_QUATER);
            UIView.ShowElement(ShipFacilityDetailsElement.sprite_fuel_generator, type == BuildingType.FUEL_GENERATOR);
            UIView.ShowElement(ShipFacilityDetailsElement.sprite_warehouse, type == BuildingType.WAREHOUSE);
            UIView.ShowElement(ShipFacilityDetailsElement.sprite_hangar, type == BuildingType.HANGAR);
        }

        /// <summary>
        /// Writes all four rows every time. A row whose name was never filled keeps EMPTY and blank
        /// values, and its arrow stays hidden.
        /// </summary>
        private void UpdateStats()
        {
            StatInfo[] statInfos = GetStatInfos();
            BuildingTemplate currentTemplate = GetCurrentBuildingTemplate();
            BuildingTemplate nextLvlTemplate = GetNextLvlBuildingTemplate();
            for (int i = 0; i < statInfos.Length; i++)
            {
                StatInfo statInfo = statInfos[i];
                StatSlotInfo statSlot = StatSlots[i];

                UIView.SetLabel(statSlot.name, statInfo.Name);
                UIView.SetLabel(statSlot.currentValue, statInfo.CurrentValue);
                UIView.SetLabel(statSlot.nextLvlValue, statInfo.NextValue);

                // The arrow is hidden at max level, where no next template exists, and on rows
                // that were not filled.
                UIView.ShowElement(statSlot.arrow, nextLvlTemplate != null && statInfo.Name != LocalizedString.EMPTY);
            }
        }

        /// <summary>
        /// The label text is build time at level 0 and upgrade time otherwise. At max level the
        /// time group is swapped for the max-level label, and no time is calculated.
        /// </summary>
        private void UpdateBuildTime()
        {
            int lvl = GetCurrentLevel();
            UIView.SetLabel(ShipFacilityDetailsElement.lbl_build_time_name, lvl == 0 ? LocalizedString.FACILITYDETAILS_BUILDTIME : LocalizedString.FACILITYDETAILS_UPGRADETIME);
            BuildingTemplate nextLvlTemplate = GetNextLvlBuildingTemplate();
            bool maxLvl = nextLvlTemplate == null;
            UIView.ShowElement(ShipFacilityDetailsElement.lbl_max_lvl, maxLvl);
            UIView.ShowElement(ShipFacilityDetailsElement.grp_build_time, !maxLvl);

            if(nextLvlTemplate != null)
            { 
                UIView.SetLabel(ShipFacilityDetailsElement.lbl_build_time, CalculateBuildTime(nextLvlTemplate));
            }
        }

        /// <summary>
        /// The gold button is enabled only when the selected ship's level meets the requirement and
        /// its stored gold covers the cost. Example: a cost of 12000 with 9000 gold shows the NOK
        /// colour and a disabled button. The "#,##" format groups thousands, and a cost of 0
        /// formats as an empty string. At max level every action element is hidden instead.
        /// </summary>
        private void UpdateBuildCostAndRequirements()
        {
            BuildingTemplate nextLvlTemplate = GetNextLvlBuildingTemplate();
            if (nextLvlTemplate != null)
            {
                int requiredShipLvl = GetRequiredShipLevelForBuilding(nextLvlTemplate);
                int buildCost = GetBuildCost(nextLvlTemplate);

                Mech.Model.Ship.Ship selectedShip = GameContainer.Player.SelectedShip;

                // The requirement is checked against the selected ship's template level, not the
                // level of the facility being shown.
                bool hasRequiredLevel = selectedShip.Template.Lvl >= requiredShipLvl;
                bool hasRequiredGold = GameContainer.Player.SelectedShip.GoldInStorages >= buildCost;
                bool canBuild = hasRequiredGold && hasRequiredLevel;

                UIView.ShowElement(ShipFacilityDetailsElement.btn_credits_build, true);
                UIView.SetButtonEnabled(ShipFacilityDetailsElement.btn_credits_build, canBuild);

                UIView.SetLabelColorScheme(ShipFacilityDetailsElement.lbl_credits_build_cost, GetColorScheme(hasRequiredGold));
                UIView.SetLabel(ShipFacilityDetailsElement.lbl_credits_build_cost, buildCost.ToString("#,##"));

                // The required-level label appears only when the requirement is not met.
                UIView.ShowElement(ShipFacilityDetailsElement.lbl_required_ship_lvl, !hasRequiredLevel);
                UIView.SetLabel(ShipFacilityDetailsElement.lbl_required_ship_lvl, requiredShipLvl);

                
                // The diamond alternative exists only for buying a new ship, and its price depends
                // on the slot index.
                bool shipBuildWithDiamonds = type == BuildingType.SHIP && !IsBuilt();
                UIView.ShowElement(ShipFacilityDetailsElement.btn_diamonds_build, shipBuildWithDiamonds);
                if(shipBuildWithDiamonds)
                {
                    UIView.SetLabel(ShipFacilityDetailsElement.lbl_diamond_build_cost, GetShipBuildCostDiamonds());
                }
            }
            else
            {
                UIView.ShowElement(ShipFacilityDetailsElement.btn_credits_build, false);
                UIView.ShowElement(ShipFacilityDetailsElement.btn_diamonds_build, false);
                UIView.ShowElement(ShipFacilityDetailsElement.lbl_required_ship_lvl, false);
            }
        }

        /// <summary>
        /// Called only while IsUnderConstruction is true, which guarantees building is not null
        /// here.
        /// </summary>
        private void UpdateBuildProgress()
        {
            UIView.SetLabel(ShipFacilityDetailsElement.lbl_time_remaining, building.BuildingTimer);
            UIView.SetValue(ShipFacilityDetailsElement.pb_upgrade, building.BuildProgress);
        }

        private void UpdateSpeedUpButton()
        {
            int cost = building.InstantFinishCost;
            UIView.SetValue(ShipFacilityDetailsElement.lbl_diamond_speed_up_cost, cost);
        }

        /// <summary>
        /// Types not listed here fall through to EMPTY.
        /// </summary>
        private LocalizedString GetNameByType()
        {
            LocalizedString name = LocalizedString.EMPTY;
            switch (type)
            {
                case BuildingType.SHIP:
                    name = LocalizedString.SHIP;
                    break;
                case BuildingType.GOLD_COLLECTOR:
                    name = LocalizedString.COLLECTOR;
                    break;
                case BuildingType.GOLD_STORAGE:
                    name = LocalizedString.STORAGE;
                    break;
                case BuildingType.RESEARCH_CENTER:
                    name = LocalizedString.SHIP_MENU_RC_NAME;
                    break;
                case BuildingType.CREW_QUATER:
                    name = LocalizedString.SHIP_MENU_CQ_NAME;
                    break;
                case BuildingType.FUEL_GENERATOR:
                    name = LocalizedString.SHIP_MENU_FG_NAME;
                    break;
                case BuildingType.WAREHOUSE:
                    name = LocalizedString.SHIP_MENU_WH_NAME;
                    break;
                case BuildingType.HANGAR:
                    name = LocalizedString.SHIP_MENU_HG_NAME;
                    break;
            }
            return name;
        }

        /// <summary>
        /// Mirrors GetNameByType: types not listed here fall through to EMPTY.
        /// </summary>
        private LocalizedString GetDescriptionByType()
        {
            LocalizedString description = LocalizedString.EMPTY;
            switch (type)
            {
                case BuildingType.SHIP:
                    description = LocalizedString.SHIP_DESCRIPTION;
                    break;
                case BuildingType.GOLD_COLLECTOR:
                    description = LocalizedString.COLLECTOR_DETAILS;
                    break;
                case BuildingType.GOLD_STORAGE:
                    description = LocalizedString.STORAGE_DETAILS;
                    break;
                case BuildingType.RESEARCH_CENTER:
                    description = LocalizedString.SHIP_MENU_RC_DESCRIPTION;
                    break;
                case BuildingType.CREW_QUATER:
                    description = LocalizedString.SHIP_MENU_CQ_DESCRIPTION;
                    break;
                case BuildingType.FUEL_GENERATOR:
                    description = LocalizedString.SHIP_MENU_FG_DESCRIPTION;
                    break;
                case BuildingType.WAREHOUSE:
                    description = LocalizedString.SHIP_MENU_WH_DESCRIPTION;
                    break;
                case BuildingType.HANGAR:
                    description = LocalizedString.SHIP_MENU_HG_DESCRIPTION;
                    break;
            }
            return description;
        }

        /// <summary>
        /// Always returns four entries. Row 0 is the level row, rows 1 and 2 are filled per type by
        /// FillBuildingStat, and row 3 keeps its defaults with every filler shown here.
        /// </summary>
        private StatInfo[] GetStatInfos()
        {
            StatInfo[] statInfoList = new StatInfo[] {new StatInfo(), new StatInfo(), new StatInfo(), new StatInfo()};
            BuildingTemplate currentTemplate = GetCurrentBuildingTemplate();

            // A level-0 template is treated as no current template, so current values come out
            // empty. Example: for a building still at level 0, the level row reads "" now and "1"
            // next.
            if (currentTemplate != null && currentTemplate.Lvl == 0)
            {
                currentTemplate = null;
            }

            BuildingTemplate nextLvlTemplate = GetNextLvlBuildingTemplate();

            StatInfo levelStatInfo = statInfoList[0];
            levelStatInfo.Name = LocalizedString.FACILITYSTAT_LEVEL;
            levelStatInfo.CurrentValue = currentTemplate != null ? currentTemplate.Lvl.ToString() : string.Empty;
            levelStatInfo.NextValue = nextLvlTemplate != null ? nextLvlTemplate.Lvl.ToString() : string.Empty;


            FillBuildingStat(currentTemplate, nextLvlTemplate, statInfoList);

            return statInfoList;
        }

        /// <summary>
        /// Templates are converted with `as`, so a template of an unexpected class arrives as null
        /// and its values show as empty. Each filler also receives the building cast the same way,
        /// but the fillers here do not read it.
        /// </summary>
        private void FillBuildingStat(BuildingTemplate currentTemplate, BuildingTemplate nextLvlTemplate, StatInfo[] statInfos)
        {
            switch (type)
            {
                case BuildingType.SHIP:
                    FillShipStats(currentTemplate as ShipTemplate, nextLvlTemplate as ShipTemplate, building as Mech.Model.Ship.Ship, statInfos);
                    break;

                case BuildingType.GOLD_COLLECTOR:
                    FillCollectorStats(currentTemplate as GoldCollectorTemplate, nextLvlTemplate as GoldCollectorTemplate, building as GoldCollector, statInfos);
                    break;

                case BuildingType.GOLD_STORAGE:
                    FillStorageStats(currentTemplate as GoldStorageTemplate, nextLvlTemplate as GoldStorageTemplate, building as GoldStorage, statInfos);
                    break;

                case BuildingType.RESEARCH_CENTER:
                    FillResearchCenterStats(currentTemplate as ResearchCenterTemplate, nextLvlTemplate as ResearchCenterTemplate, building as ResearchCenter, statInfos);
                    break;

                case BuildingType.CREW_QUATER:
                    FillCrewQuartersStats(currentTemplate as CrewQuarterTemplate, nextLvlTemplate as CrewQuarterTemplate, building as CrewQuarter, statInfos);
                    break;

                case BuildingType.FUEL_GENERATOR:
                    FillFuelGeneratorStats(currentTemplate as FuelGeneratorTemplate, nextLvlTemplate as FuelGeneratorTemplate, building as FuelGenerator, statInfos);
                    break;

                case BuildingType.WAREHOUSE:
                    FillWarehouseStats(currentTemplate as WarehouseTemplate, nextLvlTemplate as WarehouseTemplate, building as Warehouse, statInfos);
                    break;

                case BuildingType.HANGAR:
                    FillHangarStats(currentTemplate as HangarTemplate, nextLvlTemplate as HangarTemplate, building as Hangar, statInfos);
                    break;
            }
        }

        /// <summary>
        /// Only one row is filled. An empty format string gives the same output as the default
        /// ToString.
        /// </summary>
        private void FillHangarStats(HangarTemplate currentTemplate, HangarTemplate nextLvlTemplate, Hangar hangar, StatInfo[] statInfos)
        {
            statInfos[1].Name = LocalizedString.FACILITYSTAT_HG_MAXPOWER;
            statInfos[1].CurrentValue = currentTemplate == null ? string.Empty : currentTemplate.MaxPower.ToString(string.Empty);
            statInfos[1].NextValue = nextLvlTemplate == null ? string.Empty : nextLvlTemplate.MaxPower.ToString(string.Empty);
        }

        /// <summary>
        /// Capacity is a base of 30 plus the template's added inventory capacity, so a missing
        /// template still shows "30". Example: AddInvCapacity 10 shows "40".
        /// </summary>
        private void FillWarehouseStats(WarehouseTemplate currentTemplate, WarehouseTemplate nextLvlTemplate, Warehouse warehouse, StatInfo[] statInfos)
        {
            statInfos[1].Name = LocalizedString.FACILITYSTAT_WH_SIZE;
            statInfos[1].CurrentValue = currentTemplate == null ? "30" : (30 + currentTemplate.AddInvCapacity).ToString(string.Empty);
            statInfos[1].NextValue = nextLvlTemplate == null ? "30" : (30 + nextLvlTemplate.AddInvCapacity).ToString(string.Empty);
        }

        /// <summary>
        /// Rows 1 and 2 show fuel regeneration per minute and maximum fuel.
        /// </summary>
        private void FillFuelGeneratorStats(FuelGeneratorTemplate currentTemplate, FuelGeneratorTemplate nextLvlTemplate, FuelGenerator fuelGenerator, StatInfo[] statInfos)
        {
            statInfos[1].Name = LocalizedString.FACILITYSTAT_FG_FUELREGEN;
            statInfos[1].CurrentValue = currentTemplate == null ? string.Empty : currentTemplate.FuelRegenPerMin.ToString(string.Empty);
            statInfos[1].NextValue = nextLvlTemplate == null ? string.Empty : nextLvlTemplate.FuelRegenPerMin.ToString(string.Empty);

            statInfos[2].Name = LocalizedString.FACILITYSTAT_FG_MAXFUEL;
            statInfos[2].CurrentValue = currentTemplate == null ? string.Empty : currentTemplate.MaxFuel.ToString(string.Empty);
            statInfos[2].NextValue = nextLvlTemplate == null ? string.Empty : nextLvlTemplate.MaxFuel.ToString(string.Empty);
        }

        /// <summary>
        /// Rows 1 and 2 show focus regeneration per turn and maximum focus.
        /// </summary>
        private void FillCrewQuartersStats(CrewQuarterTemplate currentTemplate, CrewQuarterTemplate nextLvlTemplate, CrewQuarter crewQuarter, StatInfo[] statInfos)
        {
            statInfos[1].Name = LocalizedString.FACILITYSTAT_CQ_FOCUSREGEN;
            statInfos[1].CurrentValue = currentTemplate == null ? string.Empty : currentTemplate.FocusRegenPerTurn.ToString(string.Empty);
            statInfos[1].NextValue = nextLvlTemplate == null ? string.Empty : nextLvlTemplate.FocusRegenPerTurn.ToString(string.Empty);

            statInfos[2].Name = LocalizedString.FACILITYSTAT_CQ_MAXFOCUS;
            statInfos[2].CurrentValue = currentTemplate == null ? string.Empty : currentTemplate.MaxFocus.ToString(string.Empty);
            statInfos[2].NextValue = nextLvlTemplate == null ? string.Empty : nextLvlTemplate.MaxFocus.ToString(string.Empty);
        }

        private void FillResearchCenterStats(ResearchCenterTemplate currentTemplate, ResearchCenterTemplate nextLvlTemplate, ResearchCenter researchCenter, StatInfo[] statInfos)
        {
        }

        /// <summary>
        /// Capacity uses the same "#,##" grouping as the build cost.
        /// </summary>
        private void FillStorageStats(GoldStorageTemplate currentTemplate, GoldStorageTemplate nextLvlTemplate, GoldStorage goldStorage, StatInfo[] statInfos)
        {
            statInfos[1].Name = LocalizedString.FACILITYSTAT_STORAGE_CAPACITY;
            statInfos[1].CurrentValue = currentTemplate == null ? string.Empty : currentTemplate.Capacity.ToString("#,##");
            statInfos[1].NextValue = nextLvlTemplate == null ? string.Empty : nextLvlTemplate.Capacity.ToString("#,##");
        }

        /// <summary>
        /// Capacity is grouped with "#,##". The production rate uses the default ToString with no
        /// grouping.
        /// </summary>
        private void FillCollectorStats(GoldCollectorTemplate currentTemplate, GoldCollectorTemplate nextLvlTemplate, GoldCollector goldCollector, StatInfo[] statInfos)
        {
            statInfos[1].Name = LocalizedString.FACILITYSTAT_COLLECTOR_CAPACITY;
            statInfos[1].CurrentValue = currentTemplate == null ? string.Empty : currentTemplate.Capacity.ToString("#,##");
            statInfos[1].NextValue = nextLvlTemplate == null ? string.Empty : nextLvlTemplate.Capacity.ToString("#,##");

            statInfos[2].Name = LocalizedString.FACILITYSTAT_COLLECTOR_PRODUCTIONRATE;
            statInfos[2].CurrentValue = currentTemplate == null ? string.Empty : currentTemplate.ProductionRatePerHr.ToString();
            statInfos[2].NextValue = nextLvlTemplate == null ? string.Empty : nextLvlTemplate.ProductionRatePerHr.ToString();
        }

        /// <summary>
        /// Rows 1 and 2 show how many collectors and storages the ship level allows.
        /// </summary>
        private void FillShipStats(ShipTemplate currentTemplate, ShipTemplate nextLvlTemplate, Mech.Model.Ship.Ship ship, StatInfo[] statInfos)
        {
            statInfos[1].Name = LocalizedString.FACILITYSTAT_SHIP_MAXCOLLECTORS;
            statInfos[1].CurrentValue = currentTemplate == null ? string.Empty : currentTemplate.MaxCollectors.ToString();
            statInfos[1].NextValue = nextLvlTemplate == null ? string.Empty : nextLvlTemplate.MaxCollectors.ToString();

            statInfos[2].Name = LocalizedString.FACILITYSTAT_SHIP_MAXSTORAGES;
            statInfos[2].CurrentValue = currentTemplate == null ? string.Empty : currentTemplate.MaxStorages.ToString();
            statInfos[2].NextValue = nextLvlTemplate == null ? string.Empty : nextLvlTemplate.MaxStorages.ToString();
        }

        #region helpers

        /// <summary>
        /// The next level is one above the current template's level, or 1 when there is no
        /// building. A null result means the type has no entry at that level, which the callers
        /// read as max level. Example: a collector at level 3 looks up level 4.
        /// </summary>
        private BuildingTemplate GetNextLvlBuildingTemplate()
        {
            int nextLvl = building == null ? 1 : building.CurrentTemplate.Lvl + 1;
            return GetTemplateForType(nextLvl);
        }

        private BuildingTemplate GetCurrentBuildingTemplate()
        {
            return building == null ? null : building.CurrentTemplate;
        }

        /// <summary>
        /// Returns 0 when there is no building, matching the level-1 lookup in
        /// GetNextLvlBuildingTemplate.
        /// </summary>
        private int GetCurrentLevel()
        {
            return building == null ? 0 : building.CurrentTemplate.Lvl;
        }

        /// <summary>
        /// Counts as not built when there is no building, when it is at level 0, or when it is at
        /// level 1 and still under construction. Higher levels under construction count as built.
        /// </summary>
        private bool IsBuilt()
        {
            if (building == null || building.CurrentTemplate.Lvl == 0)
            {
                return false;
            }

            if (building.CurrentTemplate.Lvl == 1 && building.IsUnderConstruction)
            {
                return false;
            }

            return true;
        }

        private bool IsMaxLevel()
        {
            return GetNextLvlBuildingTemplate() == null;
        }

        private bool IsUnderConstruction()
        {
            return building != null && building.IsUnderConstruction;
        }

        /// <summary>
        /// Buying a ship, meaning its next level is 1, is priced from client config by slot. Index
        /// 1 uses the second-ship key, and any other index uses the third-ship key. Every other
        /// case uses the template's gold cost.
        /// </summary>
        private int GetBuildCost(BuildingTemplate nextLvlTemplate)
        {
            if (type == BuildingType.SHIP && nextLvlTemplate.Lvl == 1)//ship buy only
            {
                if (index == 1) // 2nd ship slot
                {
                    return GameContainer.ClientConfig.Get<int>(ClientConfigKey.SECOND_SHIP_COST_GOLD);
                }
                else
                {
                    return GameContainer.ClientConfig.Get<int>(ClientConfigKey.THIRD_SHIP_COST_GOLD);
                }
            }

            return nextLvlTemplate.BuildCostGold;
        }

        /// <summary>
        /// Uses the same slot rule as the gold price: index 1 reads the second-ship key, and any
        /// other index reads the third-ship key.
        /// </summary>
        private int GetShipBuildCostDiamonds()
        {
            if (index == 1) // 2nd ship slot
            {
                return GameContainer.ClientConfig.Get<int>(ClientConfigKey.SECOND_SHIP_COST_DIAMONDS);
            }
            else
            {
                return GameContainer.ClientConfig.Get<int>(ClientConfigKey.THIRD_SHIP_COST_DIAMONDS);
            }
        }

        /// <summary>
        /// Only ShipFacilityTemplate carries a ship-level requirement; other templates return 0. A
        /// storage or collector at level 1 takes its requirement from the helper by slot index.
        /// Higher levels and other facility types use the template's ShipLvlReq.
        /// </summary>
        private int GetRequiredShipLevelForBuilding(BuildingTemplate nextLvlTemplate)
        {
            if (nextLvlTemplate is ShipFacilityTemplate)
            {
                ShipFacilityTemplate shipFacilityTemplate = nextLvlTemplate as ShipFacilityTemplate;
                if (nextLvlTemplate.Lvl == 1)
                {
                    if (type == BuildingType.GOLD_STORAGE)
                    {
                        return sdh.GetRequiredShipLvlForStorage(index);
                    }
                    else if (type == BuildingType.GOLD_COLLECTOR)
                    {
                        return sdh.GetRequiredShipLvlForCollector(index);
                    }
                }
                return shipFacilityTemplate.ShipLvlReq;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Each type has its own level-keyed table in static data. ContainsKey is checked first so
        /// that a level absent from the table returns null rather than indexing a missing key. A
        /// type with no case here also returns null.
        /// </summary>
        private BuildingTemplate GetTemplateForType(int lvl)
        {
            switch (type)
            {
                case BuildingType.SHIP:
                    if (sdl.DATA.ShipData.ShipList.ContainsKey(lvl))
                    {
                        return sdl.DATA.ShipData.ShipList[lvl];
                    }
                    return null;
                case BuildingType.GOLD_COLLECTOR:
                    if (sdl.DATA.GoldCollectorsData.GoldCollectorList.ContainsKey(lvl))
                    {
                        return sdl.DATA.GoldCollectorsData.GoldCollectorList[lvl];
                    }
                    return null;
                case BuildingType.GOLD_STORAGE:
                    if (sdl.DATA.GoldStorageData.GoldStorageList.ContainsKey(lvl))
                    {
                        return sdl.DATA.GoldStorageData.GoldStorageList[lvl];
                    }
                    return null;
                case BuildingType.RESEARCH_CENTER:
                    if (sdl.DATA.ResearchCentersData.ResearchCenterList.ContainsKey(lvl))
                    {
                        return sdl.DATA.ResearchCentersData.ResearchCenterList[lvl];
                    }
                    return null;
                case BuildingType.CREW_QUATER:
                    if (sdl.DATA.CrewQuarterData.CrewQuarterList.ContainsKey(lvl))
                    {
                        return sdl.DATA.CrewQuarterData.CrewQuarterList[lvl];
                    }
                    return null;
                case BuildingType.FUEL_GENERATOR:
                    if (sdl.DATA.FuelGeneratorData.FuelGeneratorList.ContainsKey(lvl))
                    {
                        return sdl.DATA.FuelGeneratorData.FuelGeneratorList[lvl];
                    }
                    return null;
                case BuildingType.WAREHOUSE:
                    if (sdl.DATA.WarehouseData.WarehouseList.ContainsKey(lvl))
                    {
                        return sdl.DATA.WarehouseData.WarehouseList[lvl];
                    }
                    return null;
                case BuildingType.HANGAR:
                    if (sdl.DATA.HangarData.HangarList.ContainsKey(lvl))
                    {
                        return sdl.DATA.HangarData.HangarList[lvl];
                    }
                    return null;

            }
            return null;
        }

        /// <summary>
        /// Minutes are scaled by the ship's build time modifier and converted to milliseconds for
        /// FormatDHMS. Example: 30 minutes with modifier 0.5 gives 900000 ms. The cast to long
        /// drops any fraction of a millisecond.
        /// </summary>
        private string CalculateBuildTime(BuildingTemplate template)
        {
            return StringUtil.FormatDHMS((long)(GameContainer.Player.SelectedShip.BuildTimeModifier * template.BuildTimeMins * 60d * 1000d));
        }

        /// <summary>
        /// Returns a colour scheme name for SetLabelColorScheme, chosen by whether a requirement is
        /// met.
        /// </summary>
        private string GetColorScheme(bool ok)
        {
            return ok ? "POPUP_REQUIREMENT_OK" : "POPUP_REQUIREMENT_NOK";
        }

        #endregion

        /// <summary>
        /// One stat row's text. The defaults of an EMPTY name and empty strings make an unfilled
        /// row show blank and keep its arrow hidden.
        /// </summary>
        private class StatInfo
        {
            public LocalizedString Name = LocalizedString.EMPTY;
            public string CurrentValue = string.Empty;
            public string NextValue = string.Empty;
        }

        /// <summary>
        /// Groups the view element ids of one stat row so UpdateStats can address them by row
        /// index.
        /// </summary>
        private class StatSlotInfo
        {
            public ShipFacilityDetailsElement name;
            public ShipFacilityDetailsElement currentValue;
            public ShipFacilityDetailsElement nextLvlValue;
            public ShipFacilityDetailsElement arrow;
        }
    }
}
