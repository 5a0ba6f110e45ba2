/*
 * Screen for viewing an existing mech in one slot of the player's selected ship, or for assembling
 * a new one there. OnEnabled creates five MechPartController instances, one per equip slot, and
 * stores them both in an array and on a DisplayedMech. DisplayedMech holds the loaded PlayerMech,
 * or null while a new mech is being built. SetMechIndex copies a mech's parts into those
 * controllers, so it needs OnEnabled to have run first. UpdateUI redraws the slots, the stats
 * subview, the power budget and the button states. Mech change and disassembly events are
 * subscribed on enable and removed on disable.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Mech;
using Mech.GameData;
using Mech.GameState;
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.Stats;
using Mech.Stats.Container;
using Mech.UI.Popup;
using Mech.UI.Views;
using Mech.UI.Views.Hangar;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using UnityEngine;
using AbstractNavigationController = Toolbox.UI.AbstractNavigationController;



public class MechBuildViewControllerOld : ViewController
{

    public override string ViewFilePath { get { return "MechBuildView"; } }

    [Inject]
    private ViewControllerFactory viewControllerFactory;
    [Inject]
    private MechGuiService guiService;
    [Inject]
    private ShipResourceService shipService;
    [Inject]
    private GlobalEventDispatcher ged;
    [Inject]
    private MechPopupService popupService;
    [Inject]
    private StatsFactory statsFactory;
    [Inject]
    private MechStatsViewControllerOLD _mechStatsControllerOld;

    private UIListItemViewController listController;

    /// <summary>
    /// Filled in the order torso, legs, pilot, left arm, right arm. The same instances are also
    /// referenced from the DisplayedMech fields.
    /// </summary>
    private MechPartController[] mechPartControllers;

    //Build Controller
    private DisplayedMech mech;
    /// <summary>
    /// Zero-based key into SelectedShip.Mechs, displayed as mechIndex + 1.
    /// </summary>
    private int mechIndex;

    /// <summary>
    /// Null when no slot is selected. Enhance is enabled only while this is set, and it also picks
    /// the inventory filter label.
    /// </summary>
    private MechPartController selectedController;
    private ItemViewControllerOld _selectedItemsDetailsControllerOld;

    public MechBuildViewControllerOld()
    {
        // DisplayedMech exists before its controller fields are assigned, which happens in
        // InitializeMechParts.
        mech = new DisplayedMech(this);
    }

    protected override void InitializeController()
    {
        RegisterSubViews();
    }

    private void RegisterSubViews()
    {
        RegisterSubViewController(_mechStatsControllerOld,MechBuildElement.Stats);
    }

    public void RefreshSetMech()
    {
        SetMechIndex(mechIndex); 
    }


    public void SetMechIndex(int mechIndex)
    {
        this.mechIndex = mechIndex;

        // A missing key means the slot has no mech, so every part is cleared and the screen goes
        // into construction mode.
        if (GameContainer.Player.SelectedShip.Mechs.ContainsKey(mechIndex))
        {
            mech.SetMech(GameContainer.Player.SelectedShip.Mechs[mechIndex]);
        }
        else
        {
            mech.SetMech(null);
        }    
    }




    protected override void OnEnabled()
    {
        // A new details controller is built on every enable. Setting ExtendedPanelVisible redraws
        // it straight away, and with no item yet it shows dashes.
        _selectedItemsDetailsControllerOld = new ItemViewControllerOld(UIView.GetSubView(MechBuildElement.SelectedItemDetails));
        _selectedItemsDetailsControllerOld.ExtendedPanelVisible = true;

        UIView.SetButtonHandler(MechBuildElement.BackBtn, delegate { guiService.EnableHangarGUI(); });
        UIView.SetButtonHandler(MechBuildElement.ResetAll, delegate { OnResetAllClicked(); });
        UIView.SetButtonHandler(MechBuildElement.Confirm, delegate { OnBuildMechClicked(); });
        UIView.SetButtonHandler(MechBuildElement.Disassemble, delegate { OnDisassembleCliccked(); });
        UIView.SetButtonHandler(MechBuildElement.Enhance, delegate { OnEnhanceItemClicked(); });
     
        selectedController = null;

        // The list controller and the slot controllers must exist before UpdateUI, which reads
        // listController.Count and iterates mechPartControllers.
        CreateItemList();
        InitializeMechParts();
        // Disassembly shares the change handler. Both are removed in OnDisabled, so enabling again
        // does not add duplicate handlers.
        ged.OnMechChanged += OnMechChanged;
        ged.OnMechDisassembled += OnMechChanged;

        UpdateUI();
    }



    protected override void OnDisabled()
    {
        ged.OnMechChanged -= OnMechChanged;
        ged.OnMechDisassembled -= OnMechChanged;
        mech.ResetAll();
    }

    private void OnMechChanged(PlayerMech mech)
    {
        // The mech parameter hides the field. Events for another slot, or for the same slot on a
        // different ship, are ignored.
        if (mech.Slot == mechIndex && mech.ShipUniqueId == GameContainer.Player.SelectedShip.UniqueId)
        {
            SetMechIndex(mechIndex);
            UpdateUI();
        }
    }

    private void OnInventoryChanged()
    {
        UpdateUI();
    }

    

    private void InitializeMechParts()
    {
        // Each assignment stores the controller on DisplayedMech and also adds it to the array.
        // The array order sets the order in which parts are redrawn and collected for stats.
        mechPartControllers = new MechPartController[]
        {
            mech.torsoController = new MechPartController(this, MechPartsEquipSlot.TORSO, UIView.GetSubView(MechBuildElement.Torso)),
            mech.legsController = new MechPartController(this, MechPartsEquipSlot.LEGS, UIView.GetSubView(MechBuildElement.Legs)),
            mech.pilotController = new MechPartController(this, MechPartsEquipSlot.PILOT, UIView.GetSubView(MechBuildElement.Pilot)),
            mech.leftArmController = new MechPartController(this, MechPartsEquipSlot.LEFT_ARM, UIView.GetSubView(MechBuildElement.LeftArm)),
            mech.rightArmController = new MechPartController(this, MechPartsEquipSlot.RIGHT_ARM, UIView.GetSubView(MechBuildElement.RightArm)),
        };
     }
  
    private void CreateItemList()
    {
       // Unity's FindObjectOfType returns one active instance of that type found in the scene, or
       // null when there is none.
       listController = (UIListItemViewController)UnityEngine.Object.FindObjectOfType(typeof(UIListItemViewController));
    }


    public void UpdateUI()
    {
        foreach (var controller in mechPartControllers)
        {
            controller.UpdateUI();
        }

        // An existing mech uses its stored MechStats, while a mech under construction sums the
        // parts currently in its slots. This has to be assigned before
        // GetShipPowerForMechConstruction, which reads TotalPower from it.
        _mechStatsControllerOld.mechStats = (mech.mech == null)? GenerateConstructingMechStats():mech.mech.MechStats;
        _mechStatsControllerOld.UpdateUI();
        UIView.SetValue(MechBuildElement.MechIndex, mechIndex + 1);
        UIView.SetValue(MechBuildElement.ShipPowerLeftForMechConstruction, GetShipPowerForMechConstruction());
        // Confirm can be pressed only while building a new mech with all five slots filled.
        UIView.SetButtonEnabled(MechBuildElement.Confirm, mech.AllSlotsFilled());
        UIView.SetButtonEnabled(MechBuildElement.Enhance, (selectedController != null));
        
        UIView.ShowElement(MechBuildElement.ExistingMechGroup, mech.IsExistingMech);
        UIView.ShowElement(MechBuildElement.NewMechGroup, !mech.IsExistingMech);

        UpdateInventoryFilterUI();
    }

    /// <summary>
    /// Empty slots are skipped, so a partial build gives stats for the placed parts only. With no
    /// parts, ItemStats receives an empty array.
    /// </summary>
    private Stats GenerateConstructingMechStats()
    {
        var list = new List<MechPart>();
        foreach (var controller in mechPartControllers)
        {
            if(controller.Item!=null)
                list.Add(controller.Item);
        }
   
        return new ItemStats(list.ToArray());
        
    }
 
    private void UpdateInventoryFilterUI()
    {
        UIView.SetValue(MechBuildElement.InventoryCount, GetInventoryCount());
        UIView.SetValue(MechBuildElement.InventoryMax, GetInventoryMaxCount());

        // Falls back to "Items" when no slot is selected. Otherwise the slot's plural label is
        // used, for example "Arms" for either arm slot.
        string filterTypeLabel = "Items";
        if (selectedController != null)
        {
            filterTypeLabel = selectedController.GetItemTypeString();
        }

        UIView.SetLabel(MechBuildElement.InventoryFilterType, filterTypeLabel);
    }

    private int GetInventoryCount()
    {
        return listController.Count;
    }

    private int GetInventoryMaxCount()
    {
        return GameContainer.Player.GetMaxMechPartsStorageCapacity();
    }

    /// <summary>
    /// An existing mech leaves the ship value unchanged. A new build subtracts its parts' power, so
    /// 50 left and parts needing 30 shows 20, while parts needing 70 shows -20.
    /// </summary>
    private float GetShipPowerForMechConstruction()
    {
        int shipPowerLeftForConstruction = GameContainer.Player.SelectedShip.PowerLeftForMechConstruction();
        if (!mech.IsExistingMech)
        {
            shipPowerLeftForConstruction -= _mechStatsControllerOld.mechStats.TotalPower;
        }

        return shipPowerLeftForConstruction;
    }


    private void OnResetAllClicked()
    {
        mech.ResetAll();
    }

    private void OnDisassembleCliccked()
    {
        // Removal is requested by the loaded mech's unique id. The screen redraws through the
        // OnMechDisassembled handler when that event names this slot and ship.
        shipService.DisassembleMech(mech.mech.MechUniqueId);
    }

    private void OnEnhanceItemClicked()
    {
        // The early return covers an empty selected slot. A part already at MaxLevel shows an
        // information popup.
        var item = selectedController.Item;
        if (item == null)
            return;
        if (item.Level == item.MaxLevel)
        {
             popupService.DisplayInformationPoup("This Item has already max lvl and cannot be enhanced further.");
             return;
        }
    }

    private void OnBuildMechClicked()
    {
        // The check is repeated here because the handler runs on any click. The IDs are sent in
        // GetItemIds order, together with a fixed name and the current slot index.
        if(mech.AllSlotsFilled())
            shipService.BuildMech(GameContainer.Player.SelectedShip.UniqueId,mech.GetItemIds(),"MechName", mechIndex);
    }
     
    /// <summary>
    /// Toggles selection so that at most one slot is selected. With torso selected, clicking legs
    /// deselects torso and selects legs, and clicking legs again leaves no slot selected.
    /// </summary>
    private void MechPartSelected(MechPartsEquipSlot type)
    {
        selectedController = null;
        //Select/Unselect All
        foreach (var controller in mechPartControllers)
        {
            bool shouldSelect = controller.type == type;
         
            if (!shouldSelect)
            {
                controller.Selected = false;
                continue;
            }

            controller.Selected = !controller.Selected;
            if(controller.Selected)
                selectedController = controller;
        }

        if (selectedController != null)
        {
            // A selected slot narrows the item list to its type and shows its part in the details
            // panel. Deselecting clears the filters and empties the panel.
            listController.SetSlotFilter(type);
            _selectedItemsDetailsControllerOld.SetItemData(selectedController.Item);
            _selectedItemsDetailsControllerOld.Selected = true;
        }
        else
        {
            listController.ClearFilters(true);
            _selectedItemsDetailsControllerOld.SetItemData(null);
            _selectedItemsDetailsControllerOld.Selected = false;
        }

        UpdateUI();
    }

    //======================================================================
    //MechParts
    private class MechPartController
    {
        private bool selected;
        private MechPart item;
        public MechPartsEquipSlot type;
        public UIView ui;

        /// <summary>
        /// The NonEmptyGroup subview, which the inner item view draws into.
        /// </summary>
        private UIView itemSubView;
        private ItemViewControllerOld _itemViewControllerOld;
        private MechBuildViewControllerOld mbvc;


        public MechPartController(MechBuildViewControllerOld mbvc,MechPartsEquipSlot type, UIView ui)
        {
            this.mbvc = mbvc;
            this.type = type;
            this.ui = ui;

            itemSubView = ui.GetSubView(MechComponentViewElement.NonEmptyGroup);
            _itemViewControllerOld = new ItemViewControllerOld(itemSubView);

            // The lambda captures this slot's type, so each slot's button reports its own slot to
            // the owning screen.
            ui.SetButtonHandler(MechComponentViewElement.Button, element => mbvc.MechPartSelected(type));
        }

        public bool Selected
        {
            set { selected = value; UpdateUI(); }
            get { return selected; }
        }

        public MechPart Item
        {
            // Setting the item redraws only the inner item view. This slot's empty and non-empty
            // groups change on its next UpdateUI.
            set { item = value; _itemViewControllerOld.SetItemData(item); }
            get { return item; }
        }

        public void UpdateUI()
        {
            ui.SetLabel(MechComponentViewElement.Type, GetTypeString());

            // An empty slot shows EmptyGroup and skips redrawing the inner item view.
            bool empty = item == null;
            ui.ShowElement(MechComponentViewElement.EmptyGroup, empty);
            ui.ShowElement(MechComponentViewElement.NonEmptyGroup, !empty);
            if (!empty)
            {
               _itemViewControllerOld.UpdateUI();
            }
            ui.ShowElement(MechComponentViewElement.Background_Selected, selected);
            ui.ShowElement(MechComponentViewElement.Background_Normal, !selected);
        }

        /// <summary>
        /// Returns the label of the item type that fits this slot.
        /// </summary>
        public string GetItemTypeString()
        {
            // Both arm slots map to the shared "Arms" label, and an unlisted slot gives an empty
            // string.
            switch (type)
            {
                case MechPartsEquipSlot.PILOT:
                    return "Pilots";

                case MechPartsEquipSlot.TORSO:
                    return "Torso";

                case MechPartsEquipSlot.LEGS:
                    return "Legs";

                case MechPartsEquipSlot.RIGHT_ARM:
                    return "Arms";

                case MechPartsEquipSlot.LEFT_ARM:
                    return "Arms";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns this slot type.
        /// </summary>
        private string GetTypeString()
        {
            // Unlike GetItemTypeString, this names each slot singly, so the arm slots get separate
            // labels.
            switch (type)
            {
                case MechPartsEquipSlot.PILOT:
                    return "Pilot";

                case MechPartsEquipSlot.TORSO:
                    return "Torso";

                case MechPartsEquipSlot.LEGS:
                    return "Legs";

                case MechPartsEquipSlot.RIGHT_ARM:
                    return "Right Arm";

                case MechPartsEquipSlot.LEFT_ARM:
                    return "Left Arm";

                default:
                    return string.Empty;
            }
        }
    }

    //=======================================================================
    private class DisplayedMech
    {
        /// <summary>
        /// Null while building a new mech, and set to the loaded mech otherwise.
        /// </summary>
        public PlayerMech mech;
        
        public MechPartController torsoController;
        public MechPartController pilotController;
        public MechPartController legsController;
        public MechPartController leftArmController;
        public MechPartController rightArmController;
        private MechBuildViewControllerOld _mechBuildViewControllerOld;

        public DisplayedMech(MechBuildViewControllerOld _mechBuildViewControllerOld)
        {
            this._mechBuildViewControllerOld = _mechBuildViewControllerOld;
        }

        public bool IsExistingMech
        {
            get
            {
                return mech != null;
            }
        }

        
        public void SetMech(PlayerMech mech)
        {
            this.mech = mech;
            if (mech == null)
            {
                // Every slot is cleared so that parts from the previous mech do not stay on
                // screen.
                torsoController.Item = null;
                pilotController.Item = null;
                legsController.Item = null;
                leftArmController.Item = null;
                rightArmController.Item = null;
                return;
            }

            torsoController.Item = mech.Torso;
            pilotController.Item = mech.Pilot;
            legsController.Item = mech.Legs;
            leftArmController.Item = mech.LeftArm;
            rightArmController.Item = mech.RightArm;
        }

        public void ResetAll()
        {
            // For an existing mech this does nothing. In construction mode it only redraws the
            // screen, and the slot items stay as they are.
            if (!IsExistingMech)
            {
                _mechBuildViewControllerOld.UpdateUI();
            }
        }

        public bool AllSlotsFilled()
        {
            // Returns false for any loaded mech, even when all its slots hold parts, so only a new
            // build can pass.
            return mech == null && torsoController.Item != null && pilotController.Item != null &&
                   legsController.Item != null && leftArmController.Item != null && rightArmController.Item != null;
        }

        internal long[] GetItemIds()
        {
            // The order is pilot, torso, left arm, right arm, legs. Every slot must hold a part,
            // which callers ensure by checking AllSlotsFilled first.
            return new long[]{pilotController.Item.UniqueId
                ,torsoController.Item.UniqueId
                ,leftArmController.Item.UniqueId
                ,rightArmController.Item.UniqueId
                ,legsController.Item.UniqueId};
        }
    }
}
