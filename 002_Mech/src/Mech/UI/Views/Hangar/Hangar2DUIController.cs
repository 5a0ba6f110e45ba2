/*
 * Runs the 2D hangar screen, where the player picks one of three mech slots on the selected ship,
 * then inspects or assembles a mech. From there the player can swap parts and the pilot from
 * inventory, rename, enhance, disassemble or recolor it. OnEnabled builds the panel controller,
 * item views and inventory list, wires the buttons and global game events, then opens mech
 * selection; OnDisabled removes the same event subscriptions. DisplayedMech is the state every
 * handler shares: either an assembled PlayerMech, or a mech under construction whose slot items
 * exist only in this view, with selectedElement marking the slot being edited. Changes to an
 * assembled mech go through the ship service and come back as events that re-read the mech, while
 * an unbuilt mech moves items locally between the inventory list and its slots, checked against
 * remaining construction power.
 */
using System.Linq;
namespace Mech.UI.Views.Hangar {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Analytics;
    using Common;
    using GameData;
    using GameState;
    using Localization;
    using Model.MechParts;
    using Popup;
    using SceneControllers;
    using StaticData;
    using Toolbox.DependencyInjection;
    using Toolbox.Unity;
    using Toolbox.Util;
    using ToolboxScripts.UI;
    using UIScripts;
    using Stats;
    using Stats.Container;

    /// <summary>
    /// The injected sub-controllers are registered once in InitializeController, while the panel
    /// controller, item views and inventory list lookup are rebuilt on every OnEnabled.
    /// </summary>
    public class Hangar2DUIController : ViewController {

        [Inject] private ViewControllerFactory viewControllerFactory;
        [Inject] MechScenesManager mechScenesManager;
        [Inject] TaskManager taskManager;
        [Inject] MechPopupService popupService;
        [Inject] ShipResourceService shipService;
        [Inject] GlobalEventDispatcher ged;
        [Inject] MonoBehaviourWrapper monoBehaviourWrapper;
        [Inject] HangarSceneController hangarSceneController;
        [Inject] ItemEnhancingController itemEnhancingController;
        [Inject] MechPartFactory _mechPartFactory;
        /// <summary>
        /// The three slot controllers get indices 0, 1 and 2 and a reference back to this
        /// controller in RegisterSubViews; those indices are the slot keys used with
        /// SelectedShip.Mechs.
        /// </summary>
        [Inject] MechSelect2DUIController mech1;
        [Inject] MechSelect2DUIController mech2;
        [Inject] MechSelect2DUIController mech3;
        [Inject] MechStats2DUIController selectedMechStatsController;
        [Inject] HangarColorChangeController hangarColorChangeController;

        UIListItemViewController listController;
        ItemViewController inventorySelectedItemController;
        ItemViewController inventorySelectedPilotController;
        public HangarPanelsController panelsController;
        public DisplayedMech displayedMech;
        /// <summary>
        /// -1 means no slot is chosen, so UpdateSelectedMechInfo skips the per-mech refresh. The
        /// event handlers compare it with mech.Slot, so events for other slots never touch the
        /// displayed mech.
        /// </summary>
        int selectedMechIndex = -1;

        public Hangar2DUIController() {
            displayedMech = new DisplayedMech();
        }

        public override string ViewFilePath => "Hangar/HangarUI2D";

        /// <summary>
        /// True while either enhance panel is open; during that time part selection and inventory
        /// clicks are ignored and the construction, disassemble and color buttons are hidden.
        /// </summary>
        bool EnhanceInProgress => panelsController.CurrentPanelConfig == HangarPanelsController.PanelConfig.PILOT_ENHANCE
                                  || panelsController.CurrentPanelConfig == HangarPanelsController.PanelConfig.ITEM_ENHANCE;

        /// <summary>
        /// Only acts while enabled, because listController is looked up in OnEnabled and would not
        /// exist before the first enable.
        /// </summary>
        public override void SetAllElementsEnabled(bool enabled) {
            if (IsEnabled) {
                base.SetAllElementsEnabled(enabled);
                listController.IsDisabled = !enabled;
            }
        }

        /// <summary>
        /// The listener fires on the next inventory click only. Building the OneTimeClickListener
        /// re-enables the list at once, even if SetAllElementsEnabled(false) had disabled it, and
        /// the first click restores the earlier disabled state.
        /// </summary>
        public void RegisterTutorialItemSelectListener(Action listener) {
            listController.OnItemClicked += new OneTimeClickListener(listController,listener).OnClicked;
        }

        protected override void InitializeController() {
            RegisterSubViews();
        }

        void RegisterSubViews() {

            mech1.MechIndex = 0;
            mech2.MechIndex = 1;
            mech3.MechIndex = 2;
            mech1.Hangar2DuiController = this;
            mech2.Hangar2DuiController = this;
            mech3.Hangar2DuiController = this;
            RegisterSubViewController(mech1, Hangar2DUIElement.grp_mech1);
            RegisterSubViewController(mech2, Hangar2DUIElement.grp_mech_2);
            RegisterSubViewController(mech3, Hangar2DUIElement.grp_mech_3);

            RegisterSubViewController(selectedMechStatsController, Hangar2DUIElement.grp_selected_mech_stats);

            // The enhancing controller is registered with no element of its own; the enhance
            // panels it serves are reached through panel configs instead.
            RegisterSubViewController(itemEnhancingController, null);

            RegisterSubViewController(hangarColorChangeController, Hangar2DUIElement.grp_color);
        }

        protected override void OnEnabled() {

            // A new panel controller is created on each enable, so the panel config starts fresh
            // every time the hangar is opened.
            panelsController = new HangarPanelsController(UIView, taskManager);

            inventorySelectedItemController = new ItemViewController(UIView.GetSubView(Hangar2DUIElement.subview_selected_inventory_item));
            inventorySelectedPilotController = new ItemViewController(UIView.GetSubView(Hangar2DUIElement.subview_inventory_pilot_details));

            listController = UIView.GetComponent<UIListItemViewController>(Hangar2DUIElement.uilist_inventory);
            // Only one inventory entry can be selected at a time, which the single inventory
            // detail panels depend on.
            listController.selectionModel = SelectionModel.ONE;

            UIView.SetButtonHandler(Hangar2DUIElement.btn_home, a => OnClickHome());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_back, a => BackButtonClicked());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_reset_elements, a => ResetElementButtonClicked());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_build_mech, a => BuildMechButtonClicked());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_disassemble, a => DisassembleButtonClicked());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_select_pilot, a => OnPilotSelected());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_enhance_pilot, a => EnhancePilot());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_enhance_part, a => EnhancePart());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_equip_item, a => OnEquipItemButtonClicked());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_equip_pilot, a => OnEquipPilotButtonClicked());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_mech_rename, a => OnMechNameFieldClick());
            UIView.SetButtonHandler(Hangar2DUIElement.btn_add_diamonds, delegate { popupService.DisplayDiamondPurchasePopup(DiamondPurchaseInitiator.MECH_PAINTING); });
            UIView.SetButtonHandler(Hangar2DUIElement.btn_help_hangarslot, a => popupService.DisplayHelpPopup(Misc.Help.HelpType.HANGAR_SLOTS));
            UIView.SetButtonHandler(Hangar2DUIElement.btn_help_mechstats, a => popupService.DisplayHelpPopup(Misc.Help.HelpType.HANGAR));
            UIView.SetButtonHandler(Hangar2DUIElement.btn_help_enhance, a => popupService.DisplayHelpPopup(Misc.Help.HelpType.ENHANCEMENT));
            UIView.SetButtonHandler(Hangar2DUIElement.btn_show_color_panel, OnColorsClicked);

            // Must run before UpdateUI: the power and stats refreshes read the pilot and part
            // slots of displayedMech, which do not exist until this call creates them.
            InitializeMechParts();
            // Starts a coroutine that fills the list over several frames, so the inventory count
            // shown by the first UpdateUI can be lower than the stored item count.
            BuildItemListView();

            listController.OnItemClicked += OnInventoryItemClicked;

            // Every subscription here has a matching removal in OnDisabled, which keeps handlers
            // from piling up across repeated enables.
            ged.OnMechChanged += OnMechChanged;
            ged.OnMechDisassembled += OnMechDisassembled;
            ged.OnInventoryItemRemoved += OnInventoryItemRemoved;
            ged.OnInventoryItemAdded += OnInventoryItemAdded;
            ged.OnInventoryItemModified += OnInventoryItemModified;
            ged.OnMechAssembled += OnMechAssembled;
            ged.OnPlayerChanged += UpdateDiamonds;

            UpdateUI();
            // The screen always opens at mech selection, with no slot chosen until
            // OnMechSelectClicked runs.
            panelsController.TransitionTo(HangarPanelsController.PanelConfig.MECH_SELECTION);
        }

        void OnColorsClicked(UIElement arg) {
            panelsController.TransitionTo(HangarPanelsController.PanelConfig.COLOR_VIEW);
            hangarColorChangeController.ShowPanel();
        }


        protected override void OnDisabled() {
            base.OnDisabled();
            listController.OnItemClicked -= OnInventoryItemClicked;
            ged.OnMechChanged -= OnMechChanged;
            ged.OnMechDisassembled -= OnMechDisassembled;
            ged.OnInventoryItemRemoved -= OnInventoryItemRemoved;
            ged.OnInventoryItemAdded -= OnInventoryItemAdded;
            ged.OnInventoryItemModified -= OnInventoryItemModified;
            ged.OnMechAssembled -= OnMechAssembled;
            ged.OnPlayerChanged -= UpdateDiamonds;
        }

        /// <summary>
        /// Clearing the index and the selected slot makes the next visit start with no mech or part
        /// chosen.
        /// </summary>
        protected internal override void ClearControllerState() {
            base.ClearControllerState();
            selectedMechIndex = -1;
            displayedMech.selectedElement = null;
        }

        /// <summary>
        /// All four parts draw into the same selected-item subview, since only one part is shown at
        /// a time; the pilot uses its own large pilot subview through DisplayedPilot.
        /// </summary>
        void InitializeMechParts() {
            displayedMech.pilot = new DisplayedPilot(UIView, this);
            var subView = UIView.GetSubView(Hangar2DUIElement.subview_selected_item);
            displayedMech.leftArm = new DisplayedMechPart(subView, this, MechPartsEquipSlot.LEFT_ARM);
            displayedMech.rightArm = new DisplayedMechPart(subView, this, MechPartsEquipSlot.RIGHT_ARM);
            displayedMech.legs = new DisplayedMechPart(subView, this, MechPartsEquipSlot.LEGS);
            displayedMech.torso = new DisplayedMechPart(subView, this, MechPartsEquipSlot.TORSO);
        }



        /// <summary>
        /// Power comes first because it does not depend on a chosen slot, while
        /// UpdateSelectedMechInfo does nothing until a slot is picked.
        /// </summary>
        void UpdateUI() {
            UpdateHangarPowerInfo();
            UpdateSelectedMechInfo();
            UpdateDiamonds();
        }

        void UpdateDiamonds() {
            UIView.SetLabel(Hangar2DUIElement.lbl_diamonds, new object[]{GameContainer.Player.Diamonds});
        }

        void UpdateSelectedMechInfo() {
            if (selectedMechIndex >= 0) {
                UpdateMechGeneralInfo();
                UpdateMechStats();
                UpdatePilotInfo();
                UpdateInventoryInfo();
                UpdateButtons();
            }
        }

        /// <summary>
        /// Construction mode means the chosen slot has no assembled mech. The build button stays
        /// visible but disabled until all five slots hold items; with four of five filled it shows
        /// but cannot be pressed.
        /// </summary>
        void UpdateButtons() {
            var mechConstructionMode = !displayedMech.IsExistingMech;
            UIView.ShowElement(Hangar2DUIElement.grp_mech_creation_buttons, (mechConstructionMode && !EnhanceInProgress));
            UIView.ShowElement(Hangar2DUIElement.btn_disassemble, !mechConstructionMode && !EnhanceInProgress);
            UIView.ShowElement(Hangar2DUIElement.btn_show_color_panel, !mechConstructionMode && !EnhanceInProgress);

            if (mechConstructionMode) {
                UIView.SetButtonEnabled(Hangar2DUIElement.btn_build_mech, displayedMech.AllSlotsFilled());
            }
        }

        void UpdateMechGeneralInfo() {
            UIView.SetLabel(Hangar2DUIElement.lbl_mech_name, displayedMech.MechName);
            UIView.ShowElement(Hangar2DUIElement.rank_mech, displayedMech.IsExistingMech);
            UIView.GetComponent<RankViewController>(Hangar2DUIElement.rank_mech).SetRarity(displayedMech.Rarity);
        }

        /// <summary>
        /// An assembled mech supplies its own stats; an unbuilt one gets stats combined from
        /// whatever items are currently slotted.
        /// </summary>
        void UpdateMechStats() {
            selectedMechStatsController.mechStats = displayedMech.mech == null ? GenerateConstructingMechStats() : displayedMech.mech.MechStats;
            selectedMechStatsController.UpdateUI();
        }

        void UpdatePilotInfo() {
            displayedMech.pilot.UpdateUI();
        }

        /// <summary>
        /// The label receives the value from GetShipPowerForMechConstruction, which for an unbuilt
        /// mech already has its slotted parts subtracted, together with the hangar's maximum power.
        /// </summary>
        void UpdateHangarPowerInfo() {
            var maxPower = GameContainer.Player.SelectedShip.Hangar.GetMaxPower();
            var spent = GetShipPowerForMechConstruction();
            var remaining = maxPower - spent;
            UIView.SetLabel(Hangar2DUIElement.lbl_power, new object[]{spent, maxPower});
        }

        /// <summary>
        /// The count comes from entries in the list view rather than from storage. The type label
        /// and the show/hide content tweens follow whether a slot is selected, so with no slot the
        /// plain inventory heading shows.
        /// </summary>
        void UpdateInventoryInfo() {
            UIView.SetLabel(Hangar2DUIElement.lbl_inventory_count,GetInventoryCount(), GetInventoryMaxCount());
            if (displayedMech.selectedElement != null) {
                UIView.SetLabel(Hangar2DUIElement.lbl_inventory_type, displayedMech.selectedElement.equipSlot.ToInventoryTypeLocalizedString());
            }
            else {
                UIView.SetLabel(Hangar2DUIElement.lbl_inventory_type, LocalizedString.INVENTORY);
            }

            var show = displayedMech.selectedElement != null;
            UIView.GetComponent<TweenAlpha>(Hangar2DUIElement.grp_show_content).Play(show);
            UIView.ShowElement(Hangar2DUIElement.grp_inventory_scrollbar, show);
            UIView.GetComponent<TweenAlpha>(Hangar2DUIElement.grp_hide_content).Play(!show);

            UIView.SetLabel(Hangar2DUIElement.lbl_enhance_pilot_cnt,GetPilotCount());
            UIView.SetLabel(Hangar2DUIElement.lbl_enhance_part_cnt, GetMechPartsCount());
        }

        /// <summary>
        /// The four public part selectors share PartSelected and report whether the selection was
        /// accepted.
        /// </summary>
        public bool RightArmSelected() {
            return PartSelected(displayedMech.rightArm);
        }

        /// <summary>
        /// Passing null clears the inventory slot filter and the selected slot, and the indicators
        /// come back with the 1f alpha that PartSelected replaces with 0f.
        /// </summary>
        public void DeselectMechPart() {
            MechElementSelected(null);
            hangarSceneController.StopViewingMechPart();
            UIView.SetAlpha(Hangar2DUIElement.grp_mech_part_indicators, 0.5f, 1f);
        }

        public bool LeftArmSelected() {
            return PartSelected(displayedMech.leftArm);
        }

        public bool TorsoSelected() {
            return PartSelected(displayedMech.torso);
        }

        public bool LegsSelected() {
            return PartSelected(displayedMech.legs);
        }

        /// <summary>
        /// Refused while enhancing or while the pilot is the selected element. In that case nothing
        /// changes and false is returned, so the caller can tell the click had no effect.
        /// </summary>
        bool PartSelected(DisplayedMechPart dmp) {
            if (!EnhanceInProgress && displayedMech.selectedElement as DisplayedPilot == null) {
                hangarColorChangeController.MechPartSelected(dmp);
                MechElementSelected(dmp);
                ShowMechPartPanel();
                UIView.SetAlpha(Hangar2DUIElement.grp_mech_part_indicators, 0.5f, 0f);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unselecting list items first keeps an entry picked for the old slot from staying
        /// selected under the new slot's filter. A non-null element narrows the list to its equip
        /// slot; null removes all filters.
        /// </summary>
        void MechElementSelected(DisplayedMechElement dmp) {
            listController.UnselectItems();
            displayedMech.selectedElement = dmp;
            if (dmp != null) {
                dmp.UpdateUI();
                listController.SetSlotFilter(dmp.equipSlot);
            }
            else {
                listController.ClearFilters(true);
            }

            UpdateInventoryInfo();
        }

        /// <summary>
        /// Only the default layout moves to the big item panel; from other configs the selected
        /// part's content changes without a panel transition.
        /// </summary>
        void ShowMechPartPanel() {
            if (panelsController.CurrentPanelConfig == HangarPanelsController.PanelConfig.DEFAULT_PANELS) {
                panelsController.TransitionTo(HangarPanelsController.PanelConfig.BIG_ITEM);
            }
        }

        /// <summary>
        /// Adds the inventory item panel only beside an open big item panel; a deselect leaves the
        /// panels as they are.
        /// </summary>
        void ShowInventoryItemPanel(bool show) {
            if (show && panelsController.CurrentPanelConfig == HangarPanelsController.PanelConfig.BIG_ITEM) {
                panelsController.TransitionTo(HangarPanelsController.PanelConfig.BIG_ITEM_AND_INV_ITEM);
            }
        }

        /// <summary>
        /// Unlike the item variant, deselecting a pilot steps back from the combined pilot layout
        /// to the big pilot panel.
        /// </summary>
        void ShowInventoryPilotPanel(bool show) {
            if (show && panelsController.CurrentPanelConfig == HangarPanelsController.PanelConfig.BIG_PILOT) {
                panelsController.TransitionTo(HangarPanelsController.PanelConfig.BIG_PILOT_AND_INV_PILOT);
            }
            if (!show && panelsController.CurrentPanelConfig == HangarPanelsController.PanelConfig.BIG_PILOT_AND_INV_PILOT) {
                panelsController.GoBack();
            }
        }

        /// <summary>
        /// An occupied slot shows and spawns its mech; an empty slot resets DisplayedMech to
        /// construction mode, spawns an empty mech and announces that a new mech is being built.
        /// The part indicators return only after a task-manager delay, after the panel transition
        /// has started.
        /// </summary>
        public void OnMechSelectClicked(int mechIndex) {
            selectedMechIndex = mechIndex;
            hangarSceneController.LiftUp();
            if (GameContainer.Player.SelectedShip.Mechs.ContainsKey(mechIndex)) {
                var mech = GameContainer.Player.SelectedShip.Mechs[mechIndex];
                displayedMech.SetMech(mech);
                hangarSceneController.SpawnMech(mech);
            }
            else {
                displayedMech.SetMech(null);
                hangarSceneController.SpawnEmptyMech();
                ged.BuildingNewMech();
            }
            panelsController.TransitionTo(HangarPanelsController.PanelConfig.DEFAULT_PANELS);

            taskManager.AddTask(() => UIView.SetAlpha(Hangar2DUIElement.grp_mech_part_indicators, 0.5f, 1f), 1000L);
            UpdateUI();
        }

        /// <summary>
        /// At the default panels, Back first returns every item slotted into an unbuilt mech to the
        /// inventory. The enhance state is captured before GoBack because EnhanceInProgress reads
        /// the current panel config, which GoBack changes.
        /// </summary>
        void BackButtonClicked() {
            if (panelsController.CurrentPanelConfig == HangarPanelsController.PanelConfig.DEFAULT_PANELS) {
                ResetElementButtonClicked();
            }

            var inEnhancing = EnhanceInProgress;


            var result = panelsController.GoBack();
            // Returning to mech selection clears the chosen slot and lowers the mech; returning to
            // the default panels deselects the part.
            if (result == HangarPanelsController.PanelConfig.MECH_SELECTION) {
                selectedMechIndex = -1;
                hangarSceneController.LiftDown();
                UIView.SetAlpha(Hangar2DUIElement.grp_mech_part_indicators, 0.5f, 0f);
            }
            else if (result == HangarPanelsController.PanelConfig.DEFAULT_PANELS) {
                DeselectMechPart();
            }

            // After leaving an enhance panel, the enhancing controller is cleaned up and the list
            // filter goes back to the selected slot's type.
            if (inEnhancing) {
                itemEnhancingController.CleanUp();
                listController.SetSlotFilter(displayedMech.selectedElement.equipSlot);
                UpdateInventoryInfo();
            }
        }

        void EnhancePart() {
            if (InitializeEnhance()) {
                panelsController.TransitionTo(HangarPanelsController.PanelConfig.ITEM_ENHANCE);
            }
        }

        void EnhancePilot() {
            if (InitializeEnhance()) {
                panelsController.TransitionTo(HangarPanelsController.PanelConfig.PILOT_ENHANCE);
            }
        }

        /// <summary>
        /// Enhancing needs an assembled mech in the chosen slot and an item below max level; each
        /// failure shows its own popup and returns false, so no panel transition happens. The item
        /// is read before these checks, so a slot must already be selected.
        /// </summary>
        bool InitializeEnhance() {
            var item = displayedMech.selectedElement.Item;
            if (!GameContainer.Player.SelectedShip.Mechs.ContainsKey(selectedMechIndex)) {
                var message = new LocalizedMessage(LocalizedString.ERROR_MUST_ASSEMBLE);
                popupService.DisplayErrorPopupController(message);
                return false;
            }
            if (item.IsMaxLvl) {
                popupService.DisplayInformationPoup(new LocalizedMessage(LocalizedString.ITEM_LVL_EXCEEDED));
                return false;
            }
            itemEnhancingController.SetData(item, displayedMech.selectedElement.equipSlot);
            return true;
        }

        void OnPilotSelected() {
            panelsController.TransitionTo(HangarPanelsController.PanelConfig.BIG_PILOT);
            MechElementSelected(displayedMech.pilot);
            UIView.SetAlpha(Hangar2DUIElement.grp_mech_part_indicators, 0.5f, 0f);
        }

        /// <summary>
        /// For an assembled mech the new name is sent to the ship service. For an unbuilt mech the
        /// name stays local and the optional callback runs, which BuildMechButtonClicked uses to
        /// build once a name exists.
        /// </summary>
        void OnMechNameFieldClick(Action callback = null) {
            popupService.DisplayMechName(displayedMech.MechName, (string newName) => {
                displayedMech.MechName = newName;
                if (displayedMech.mech != null) {
                    displayedMech.MechName = newName;
                    shipService.RenameMech(displayedMech.mech.MechUniqueId, newName);
                }
                else if (callback != null) {
                    callback();
                }
                UpdateMechGeneralInfo();
            });
        }

        /// <summary>
        /// State is cleared before the scene switch so a later visit does not reopen the old slot.
        /// </summary>
        void OnClickHome() {
            ClearControllerState();
            mechScenesManager.SwitchToMainMenuScene();
        }

        /// <summary>
        /// The detail view holds an emulated, leveled copy made in OnInventoryItemClicked; the real
        /// MechPart is taken from its item field, or the owner is used directly when it is a plain
        /// MechPart.
        /// </summary>
        void OnEquipPilotButtonClicked() {
            ItemStatsOwner statsOwner = inventorySelectedPilotController.GetStatsOwner();
            var newPilot = (statsOwner as EmulatedLeveledMechPart)?.item ?? statsOwner as MechPart;
            // An assembled mech is changed through the ship service and refreshed by
            // OnMechChanged. An unbuilt mech swaps locally: the old pilot goes back to the list
            // and the new one leaves it. No power check is made here, unlike for parts.
            if (displayedMech.IsExistingMech) {
                shipService.ReconfigureMech(displayedMech.selectedElement.equipSlot, statsOwner.UniqueId, displayedMech.mech.MechUniqueId);
            }
            else {
                AddItemBackToInventoryView(displayedMech.selectedElement);
                displayedMech.pilot.Item = newPilot;
                displayedMech.pilot.UpdateUI();
                listController.RemoveInventoryItem(newPilot.UniqueId);
                UpdateUI();
            }
            BackButtonClicked();
        }

        /// <summary>
        /// The part goes through the same unwrapping as a pilot, but the power check runs first; on
        /// failure only a popup appears and the panels stay open.
        /// </summary>
        void OnEquipItemButtonClicked() {
            ItemStatsOwner statsOwner = inventorySelectedItemController.GetStatsOwner();
            var newMechPart = (statsOwner as EmulatedLeveledMechPart)?.item ?? statsOwner as MechPart;
            if (HasEnoughPowerToEquip(newMechPart)) {
                if (displayedMech.IsExistingMech) {
                    shipService.ReconfigureMech(displayedMech.selectedElement.equipSlot, newMechPart.UniqueId, displayedMech.mech.MechUniqueId);
                }
                else {
                    // For an unbuilt mech the old item returns to the list before the slot takes
                    // the new one. The scene shows non-pilot parts on the empty mech, and the new
                    // remaining power is broadcast after the slot change.
                    AddItemBackToInventoryView(displayedMech.selectedElement);
                    displayedMech.selectedElement.Item = newMechPart;
                    listController.RemoveInventoryItem(newMechPart.UniqueId);
                    if (!newMechPart.MechPartTemplate.IsPilot()) {
                        hangarSceneController.SetEmptyMechItem(newMechPart.MechPartTemplate, newMechPart.Color, displayedMech.selectedElement.equipSlot);
                    }
                    displayedMech.selectedElement.UpdateUI();
                    UpdateUI();
                    ged.PowerReamingChangedTo(GetShipPowerForMechConstruction());
                }
                BackButtonClicked();
            }
            else {
                popupService.DisplayInformationPoup(new LocalizedMessage(LocalizedString.HANGAR_EXCEEDED_MAX_POWER));
            }
        }

        /// <summary>
        /// Inventory clicks are ignored during enhancing. The detail panel shows an emulated copy
        /// built at the item's current enhance level, and pilots and parts go to separate detail
        /// panels.
        /// </summary>
        void OnInventoryItemClicked(InventoryItemViewDynamicController controller, bool isSelected) {
            if (EnhanceInProgress) {
                return;
            }
            var item = controller.GetItem();
            if (item as Pilot != null) {
                inventorySelectedPilotController.SetItemData(_mechPartFactory.CreateEmulatedItem(item, item.EnhanceInfo.enhanceLevel), true);
                ShowInventoryPilotPanel(isSelected);
            }
            else {
                inventorySelectedItemController.SetItemData(_mechPartFactory.CreateEmulatedItem(item, item.EnhanceInfo.enhanceLevel), true);
                ShowInventoryItemPanel(isSelected);
            }
        }

        /// <summary>
        /// Only an unbuilt mech is reset: each slotted item is put back into the list and its slot
        /// cleared, then the scene's empty mech is reset. An assembled mech is left unchanged.
        /// </summary>
        void ResetElementButtonClicked() {
            if (!displayedMech.IsExistingMech) {
                AddItemBackToInventoryView(displayedMech.pilot);
                AddItemBackToInventoryView(displayedMech.leftArm);
                AddItemBackToInventoryView(displayedMech.rightArm);
                AddItemBackToInventoryView(displayedMech.torso);
                AddItemBackToInventoryView(displayedMech.legs);
                hangarSceneController.ResetEmptyMech();
            }
        }

        /// <summary>
        /// Building needs an unbuilt mech with every slot filled. With no name yet, the rename
        /// popup opens first and the build request is sent from its callback after the name is
        /// stored.
        /// </summary>
        void BuildMechButtonClicked() {
            if (!displayedMech.IsExistingMech && displayedMech.AllSlotsFilled()) {
                if (String.IsNullOrEmpty(displayedMech.MechName)) {
                    OnMechNameFieldClick(() => shipService.BuildMech(GameContainer.Player.SelectedShip.UniqueId, displayedMech.GetItemIds(), displayedMech.MechName, selectedMechIndex));
                }
                else {
                    shipService.BuildMech(GameContainer.Player.SelectedShip.UniqueId, displayedMech.GetItemIds(), displayedMech.MechName, selectedMechIndex);
                }
            }
        }

        /// <summary>
        /// Disassembly is refused when the ship holds only one mech. This check comes before the
        /// existing-mech check, so it applies whichever slot is shown.
        /// </summary>
        void DisassembleButtonClicked() {
            if (GameContainer.Player.SelectedShip.Mechs.Count == 1) {
                popupService.DisplayInformationPoup(new LocalizedMessage(LocalizedString.HANGAR_CANT_DISASSEMBLE_LAST_MECH));
            }
            else if (displayedMech.IsExistingMech) {
                shipService.DisassembleMech(displayedMech.mech.MechUniqueId);
            }
        }


        /// <summary>
        /// Only events for the chosen slot on the selected ship are handled. For a mech just built
        /// here, the scene's placeholder parts are reset before the real mech is spawned.
        /// </summary>
        void OnMechAssembled(PlayerMech mech) {
            if (mech.Slot == selectedMechIndex && mech.ShipUniqueId == GameContainer.Player.SelectedShip.UniqueId) {
                if (!displayedMech.IsExistingMech) {
                    hangarSceneController.ResetEmptyMech();
                }
                hangarSceneController.SpawnMech(mech);
                displayedMech.SetMech(mech);
                UpdateUI();
            }
        }

        /// <summary>
        /// The mech view resets only for the chosen slot, but UpdateUI runs for every disassembly
        /// because construction power can change regardless of slot.
        /// </summary>
        void OnMechDisassembled(PlayerMech mech) {
            if (mech.Slot == selectedMechIndex && mech.ShipUniqueId == GameContainer.Player.SelectedShip.UniqueId) {
                displayedMech.SetMech(null);
                hangarSceneController.SpawnEmptyMech();
            }

            UpdateUI();
        }

        /// <summary>
        /// The mech is re-read from the ship rather than taken from the event, and a slot that no
        /// longer holds a mech falls back to construction mode.
        /// </summary>
        void OnMechChanged(PlayerMech mech) {
            if (mech.Slot == selectedMechIndex && mech.ShipUniqueId == GameContainer.Player.SelectedShip.UniqueId) {
                if (GameContainer.Player.SelectedShip.Mechs.ContainsKey(selectedMechIndex)) {
                    displayedMech.SetMech(GameContainer.Player.SelectedShip.Mechs[selectedMechIndex]);
                } else {
                    displayedMech.SetMech(null);
                }
                UpdateUI();
            }
        }

        /// <summary>
        /// The list view mirrors storage through these add and remove events after the initial
        /// build.
        /// </summary>
        void OnInventoryItemRemoved(long itemOid) {
            listController.RemoveInventoryItem(itemOid);
        }

        void OnInventoryItemAdded(MechPart item, bool old) {
            InventoryItemViewDynamicController inventoryItemViewController = viewControllerFactory.CreateViewController<InventoryItemViewDynamicController>();
            inventoryItemViewController.SetItemData(item);
            listController.AddItems(inventoryItemViewController);
        }

        /// <summary>
        /// Refreshes only when the changed item is the very object held by the selected slot,
        /// compared by reference.
        /// </summary>
        void OnInventoryItemModified(MechPart item) {
            if (displayedMech.selectedElement != null && displayedMech.selectedElement.Item == item) {
                displayedMech.selectedElement.UpdateUI();
            }
        }

        /// <summary>
        /// Empty slots are skipped, so a mech with only a pilot and legs shows the stats of those
        /// two items; with no items the stats are built from an empty array.
        /// </summary>
        ItemStats GenerateConstructingMechStats() {
            List<MechPart> statsOwners = new List<MechPart>();
            if (displayedMech.pilot.Item != null) {
                statsOwners.Add(displayedMech.pilot.Item);
            }
            if (displayedMech.leftArm.Item != null) {
                statsOwners.Add(displayedMech.leftArm.Item);
            }
            if (displayedMech.rightArm.Item != null) {
                statsOwners.Add(displayedMech.rightArm.Item);
            }
            if (displayedMech.torso.Item != null) {
                statsOwners.Add(displayedMech.torso.Item);
            }
            if (displayedMech.legs.Item != null) {
                statsOwners.Add(displayedMech.legs.Item);
            }
            return new ItemStats(statsOwners.ToArray());
        }

        void BuildItemListView() {
            monoBehaviourWrapper.StartCoroutine(BuildInventoryItemList());
        }

        /// <summary>
        /// The coroutine yields once per stored item, spreading controller creation over frames; 40
        /// items take 40 frames. The list is cleared first, and the batch is added only if the view
        /// is still enabled, so a disable during the build discards it.
        /// </summary>
        IEnumerator BuildInventoryItemList() {
            List<InventoryItemViewDynamicController> itemViewControllers = new List<InventoryItemViewDynamicController>();

            listController.RemoveAllItems();
            foreach (MechPart item in GameContainer.Player.MechPartsStorage.Items.Values) {
                InventoryItemViewDynamicController inventoryItemViewController = viewControllerFactory.CreateViewController<InventoryItemViewDynamicController>();
                inventoryItemViewController.SetItemData(item);
                itemViewControllers.Add(inventoryItemViewController);

                yield return 0;
            }

            if (IsEnabled) {
                listController.AddItems(itemViewControllers.ToArray());
            }
        }

        /// <summary>
        /// Compares the net change rather than the full requirement. Equipping a 30-power part over
        /// a 20-power one needs 10; with 5 remaining that is refused, while an empty slot needs the
        /// full 30. The type checks also skip null templates, counting them as 0.
        /// </summary>
        bool HasEnoughPowerToEquip(ItemStatsOwner statsOwner) {
            var newPiecePowerReq = 0;
            if (statsOwner.MechPartTemplate is MechPartTemplate) {
                newPiecePowerReq = statsOwner.MechPartTemplate.PowerReq;
            }
            var currentPiece = displayedMech.selectedElement.Item;
            if (currentPiece != null && currentPiece.MechPartTemplate is MechPartTemplate) {
                newPiecePowerReq -= currentPiece.MechPartTemplate.PowerReq;
            }

            return newPiecePowerReq <= GetShipPowerForMechConstruction();
        }

        int GetInventoryCount() {
            return listController.Count;
        }

        int GetInventoryMaxCount() {
            return GameContainer.Player.GetMaxMechPartsStorageCapacity();
        }

        int GetPilotCount() {
            return GameContainer.Player.MechPartsStorage.Items.Values.Count(item => item is Pilot);
        }

        int GetMechPartsCount() {
            return GameContainer.Player.MechPartsStorage.Items.Values.Count(item => !(item is Pilot));
        }

        /// <summary>
        /// For an unbuilt mech the slotted items' total power is subtracted. If the ship has 100
        /// left and the slotted parts total 35, this returns 65; an assembled mech is already
        /// counted by the ship.
        /// </summary>
        int GetShipPowerForMechConstruction() {
            var power = GameContainer.Player.SelectedShip.PowerLeftForMechConstruction();
            if (!displayedMech.IsExistingMech) {
                power -= displayedMech.TotalPower;
            }

            return power;
        }

        /// <summary>
        /// Skips null elements and empty slots; clearing the slot after re-adding keeps an item
        /// from showing in both the list and the mech.
        /// </summary>
        void AddItemBackToInventoryView(DisplayedMechElement mechPartController) {
            if (mechPartController != null) {
                var item = mechPartController.Item;
                if (item != null) {
                    AddItemToInventoryListView(item);
                    mechPartController.Item = null;
                }
            }
        }

        void AddItemToInventoryListView(MechPart item) {
            InventoryItemViewDynamicController inventoryItemViewController = viewControllerFactory.CreateViewController<InventoryItemViewDynamicController>();
            inventoryItemViewController.SetItemData(item);
            listController.AddItems(inventoryItemViewController);
        }

        /// <summary>
        /// Besides the big pilot detail view, it toggles the chosen and not-chosen pilot groups and
        /// the large pilot card on the full hangar view.
        /// </summary>
        public class DisplayedPilot : DisplayedMechElement {
            UIView fullView;

            public DisplayedPilot(UIView uiView, Hangar2DUIController controller) : base(uiView.GetSubView(Hangar2DUIElement.subview_pilot_details_big),
                                                                                         MechPartsEquipSlot.PILOT) {
                fullView = uiView;
            }

            /// <summary>
            /// Setting the pilot refreshes the full-view groups at once, which the base setter
            /// alone would not do.
            /// </summary>
            public override MechPart Item {
                get => base.Item;
                set {
                    base.Item = value;
                    UpdateUI();
                }
            }

            public override void UpdateUI() {

                var pilot = item as Pilot;
                var hasPilot = pilot != null;

                fullView.ShowElement(Hangar2DUIElement.grp_pilot_chosen, hasPilot);
                fullView.ShowElement(Hangar2DUIElement.grp_pilot_not_chosen, !hasPilot);
                fullView.SetTexture(Hangar2DUIElement.texture_current_pilot, item == null ? null : pilot.Template.LargeCard);

                base.UpdateUI();
            }
        }

        public class DisplayedMechPart : DisplayedMechElement {
            public DisplayedMechPart(UIView view, Hangar2DUIController controller, MechPartsEquipSlot equipSlot) : base(view, equipSlot) {
            }
        }

        /// <summary>
        /// Pairs one equip slot with the item shown in it and the ItemViewController that draws it;
        /// the setter pushes each new item straight to that view.
        /// </summary>
        public class DisplayedMechElement {
            protected ItemViewController itemViewController;
            public MechPartsEquipSlot equipSlot;
            protected MechPart item;

            protected DisplayedMechElement(UIView subView, MechPartsEquipSlot equipSlot) {
                itemViewController = new ItemViewController(subView);
                this.equipSlot = equipSlot;
            }

            public virtual MechPart Item {
                get => item;
                set {
                    item = value;
                    itemViewController.SetItemData(item, false);
                }
            }

            public virtual void UpdateUI() {
                itemViewController.UpdateUI();
            }
        }

        /// <summary>
        /// Holds the mech for the chosen slot: mech is null in construction mode, when the five
        /// slot elements carry the only record of the chosen items.
        /// </summary>
        public class DisplayedMech {
            public PlayerMech mech;
            public DisplayedPilot pilot;
            public DisplayedMechPart legs;
            public DisplayedMechPart torso;
            public DisplayedMechPart leftArm;
            public DisplayedMechPart rightArm;
            public DisplayedMechElement selectedElement;
            public string MechName;

            /// <summary>
            /// With no mech it returns LEGENDARY, though the rank element is hidden then. Otherwise
            /// the average is cast to int, so a fractional average is truncated before being read
            /// as a Rarity.
            /// </summary>
            public Rarity Rarity {
                get {
                    if (mech == null) {
                        return Rarity.LEGENDARY;
                    }
                    int average = (int) mech.CalculateAverageRarity();
                    return (Rarity) average;
                }
            }

            public bool IsExistingMech => mech != null;

            /// <summary>
            /// An assembled mech uses its stored stats; an unbuilt one combines only its filled
            /// slots.
            /// </summary>
            public int TotalPower {
                get {
                    if (mech != null) {
                        return mech.MechStats.TotalPower;
                    }

                    return CreateItemStats().TotalPower;
                }
            }

            public ItemStats CreateItemStats() {
                List<ItemStatsOwner> statsOwners = new List<ItemStatsOwner>();
                if (legs.Item != null) {
                    statsOwners.Add(legs.Item);
                }
                if (leftArm.Item != null) {
                    statsOwners.Add(leftArm.Item);
                }
                if (rightArm.Item != null) {
                    statsOwners.Add(rightArm.Item);
                }
                if (torso.Item != null) {
                    statsOwners.Add(torso.Item);
                }
                if (pilot.Item != null) {
                    statsOwners.Add(pilot.Item);
                }
                return new ItemStats(statsOwners.ToArray());
            }

            /// <summary>
            /// A null mech empties every slot and the name; otherwise each slot takes the mech's
            /// matching part. The selected element is redrawn because its item may have just
            /// changed.
            /// </summary>
            public void SetMech(PlayerMech mech) {
                this.mech = mech;
                if (mech == null) {
                    pilot.Item = null;
                    legs.Item = null;
                    torso.Item = null;
                    leftArm.Item = null;
                    rightArm.Item = null;
                    MechName = String.Empty;
                }
                else {
                    pilot.Item = mech.Pilot;
                    legs.Item = mech.Legs;
                    torso.Item = mech.Torso;
                    leftArm.Item = mech.LeftArm;
                    rightArm.Item = mech.RightArm;
                    MechName = mech.Name;
                }

                if (selectedElement != null) {
                    selectedElement.UpdateUI();
                }
            }

            /// <summary>
            /// Always false for an assembled mech, so it only means a construction is complete.
            /// </summary>
            public bool AllSlotsFilled() {
                return mech == null && torso.Item != null && pilot.Item != null && legs.Item != null && leftArm.Item != null && rightArm.Item != null;
            }

            /// <summary>
            /// Returns ids in the order pilot, torso, left arm, right arm, legs, and expects every
            /// slot to be filled.
            /// </summary>
            internal long[] GetItemIds() {
                return new[] {pilot.Item.UniqueId, torso.Item.UniqueId, leftArm.Item.UniqueId, rightArm.Item.UniqueId, legs.Item.UniqueId};
            }
        }

        /// <summary>
        /// Enables the list for one click, then restores its earlier disabled state and
        /// unsubscribes itself before running the action.
        /// </summary>
        class OneTimeClickListener {
            private readonly UIListItemViewController list;
            private readonly bool wasDisabled;
            private readonly Action action;

            public OneTimeClickListener(UIListItemViewController list, Action action) {
                this.list = list;
                wasDisabled = list.IsDisabled;
                this.list.IsDisabled = false;
                this.action = action;
            }

            public void OnClicked(InventoryItemViewDynamicController ctrl, bool selected) {
                list.IsDisabled = wasDisabled;
                list.OnItemClicked -= OnClicked;
                action();
            }
        }
    }
}
