/*
 * Drives one slot entry of the hangar's mech list for the selected ship. MechIndex picks a key in
 * the ship's Mechs dictionary. UpdateUI reads that key and either shows the stored mech with its
 * pilot and stats, or, for an empty slot, shows whether the player's stored parts and the ship's
 * remaining power allow a mech there. The move buttons swap this slot with a neighbour.
 * Subscriptions made in OnEnabled and removed in OnDisabled refresh the entry when mechs change,
 * are assembled or disassembled, or are reordered.
 */
using UI.View;
using Mech.Model.MechParts;
using Mech.GameState;
using Mech.UI.Views.Common;
using Toolbox.DependencyInjection;
using Mech.GameData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Toolbox.UI;
using ToolboxScripts.UI;
using UnityEngine;
using Mech.Util;

namespace Mech.UI.Views.Hangar
{
    public class MechSelect2DUIController : SubViewController
    {
        [Inject] private MechGuiService guiService;
        /// <summary>
        /// Stats sub-view, registered on the mech_stats element in InitializeController; UpdateUI
        /// hands it the shown mech's stats and asks it to redraw.
        /// </summary>
        [Inject] private MechStats2DUIController _mechStatsControllerOld;
        [Inject] private ShipResourceService shipService;
        [Inject] private GlobalEventDispatcher ged;
        [Inject] private MechPopupService popupService;

        /// <summary>
        /// Zero-based key of this entry's slot in the selected ship's Mechs dictionary; the number
        /// label shows it plus one, and the move-down button is enabled only while it is below 2.
        /// </summary>
        public int MechIndex;

        /// <summary>
        /// Receives OnMechSelectClicked with MechIndex when the entry is clicked while selectable.
        /// </summary>
        public Hangar2DUIController Hangar2DuiController;

        /// <summary>
        /// True for an occupied slot, and for an empty slot only when both the part and power
        /// checks pass; set in UpdateUI and UpdateMechSlotRequirements, read by OnMechClicked.
        /// </summary>
        private bool canSelect;

        protected override void InitializeController()
        {
            RegisterSubViews();
        }

        void RegisterSubViews()
        {
            RegisterSubViewController(_mechStatsControllerOld, MechSelectEntry2DUIElement.mech_stats);
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            // The handlers read MechIndex when pressed, so up targets MechIndex - 1 and down
            // targets MechIndex + 1 as of the click.
            UIView.SetButtonHandler(MechSelectEntry2DUIElement.btn_mech_select, a => OnMechClicked());
            UIView.SetButtonHandler(MechSelectEntry2DUIElement.btn_move_up, a => OnSwitchWithPositionRequested(MechIndex - 1));
            UIView.SetButtonHandler(MechSelectEntry2DUIElement.btn_move_down, a => OnSwitchWithPositionRequested(MechIndex + 1));

            // Draws the current slot state at once rather than waiting for an event.
            UpdateUI();

            // Each subscription is removed one for one in OnDisabled, so a disabled entry receives
            // no updates.
            ged.OnMechChanged += OnMechChanged;
            ged.OnMechsReordered += OnMechsReordered;
            ged.OnMechDisassembled += OnMechAssembledDisassembled;
            ged.OnMechAssembled += OnMechAssembledDisassembled;
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            ged.OnMechChanged -= OnMechChanged;
            ged.OnMechsReordered -= OnMechsReordered;
            ged.OnMechDisassembled -= OnMechAssembledDisassembled;
            ged.OnMechAssembled -= OnMechAssembledDisassembled;
        }

        /// <summary>
        /// Refreshes only when the event's mech sits in this entry's slot on the currently selected
        /// ship; events for other slots or ships are ignored.
        /// </summary>
        private void OnMechAssembledDisassembled(PlayerMech mech)
        {
            if (mech.Slot == MechIndex && mech.ShipUniqueId == GameContainer.Player.SelectedShip.UniqueId)
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// Uses the same slot-and-ship filter as OnMechAssembledDisassembled.
        /// </summary>
        void OnMechChanged (PlayerMech mech)
        {
            if (mech.Slot == MechIndex && mech.ShipUniqueId == GameContainer.Player.SelectedShip.UniqueId)
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// A reorder can move any mech into or out of this slot, so every entry refreshes without
        /// filtering.
        /// </summary>
        void OnMechsReordered()
        {
            UpdateUI();
        }

        /// <summary>
        /// Swaps this slot's mech with whatever occupies targetPosition. It first sends the service
        /// only the changed slots, then mirrors the change in the local Mechs dictionary and the
        /// mechs' Slot fields, then raises MechsReordered so every entry redraws. Example:
        /// MechIndex 1 holds B, up is pressed, and slot 0 holds A, so newOrder is {0: B, 1: A}. If
        /// slot 0 was empty, newOrder is {0: B} and slot 1 ends up empty.
        /// </summary>
        void OnSwitchWithPositionRequested(int targetPosition)
        {
            var mechs = GameContainer.Player.SelectedShip.Mechs;
            // The indexer needs a mech in this slot; UpdateUI disables both move buttons for an
            // empty slot.
            var startingMech = mechs[MechIndex];
            var targetMech = mechs.ContainsKey(targetPosition) ? mechs[targetPosition] : null;

            var newOrder = new System.Collections.Generic.Dictionary<int, PlayerMech>();
            newOrder[targetPosition] = startingMech;
            if (targetMech != null) newOrder[MechIndex] = targetMech;
            shipService.ReorderMechs(newOrder);

            // Both keys are removed before writing, so an empty target leaves this slot absent
            // rather than holding a stale entry.
            mechs.Remove(MechIndex);
            mechs.Remove(targetPosition);
            if (targetMech != null)
            {
                mechs[MechIndex] = targetMech;
                targetMech.Slot = MechIndex;
            }

            mechs[targetPosition] = startingMech;
            startingMech.Slot = targetPosition;

            // Raised after the local dictionary is updated, so handlers that call GetMech see the
            // new layout.
            ged.MechsReordered();
        }

        /// <summary>
        /// An occupied or qualifying slot is passed to the hangar; an empty slot that fails the
        /// checks shows an error popup instead.
        /// </summary>
        void OnMechClicked()
        {
            if (canSelect)
            {
                Hangar2DuiController.OnMechSelectClicked(MechIndex);
            }
            else
            {
                popupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.LBL_DOES_NOT_MEET_SLOT_REQUIREMENTS));
            }
        }

        /// <summary>
        /// Rebuilds the whole entry from the slot's current content. canSelect is first set from
        /// occupancy and, for an empty slot, is overwritten by UpdateMechSlotRequirements.
        /// </summary>
        void UpdateUI()
        {
            PlayerMech mech = GetMech();
            bool isSlotEmpty = mech == null;

            canSelect = !isSlotEmpty;

            // Up needs an index above 0 and down an index below 2, and neither button is enabled
            // for an empty slot.
            UIView.SetButtonEnabled(MechSelectEntry2DUIElement.btn_move_up, !isSlotEmpty && MechIndex > 0);
            UIView.SetButtonEnabled(MechSelectEntry2DUIElement.btn_move_down, !isSlotEmpty && MechIndex < 2);

            UIView.ShowElement(MechSelectEntry2DUIElement.grp_mech_built, !isSlotEmpty);

            UIView.ShowElement(MechSelectEntry2DUIElement.grp_mech_not_built, isSlotEmpty);

            UIView.ShowElement(MechSelectEntry2DUIElement.mech_stats, !isSlotEmpty);

            UIView.SetLabel(MechSelectEntry2DUIElement.lbl_mech_number, (MechIndex + 1).ToString());

            if (isSlotEmpty)
            {
                UpdateMechSlotRequirements();
            }
            else
            {
                UpdateMechName(mech);
                UIView.SetLabel(MechSelectEntry2DUIElement.lbl_pilot_name, mech.Pilot.Template.LocalizedName.ToLocalizedString());
                // The stats controller must receive the stats before its UpdateUI redraws them.
                _mechStatsControllerOld.mechStats = mech.MechStats;
                _mechStatsControllerOld.UpdateUI();
            }

            UpdatePilotTextureUI();
        }

        /// <summary>
        /// Used for an empty slot. The name label reads MECH plus the one-based number, e.g. MECH 3
        /// for MechIndex 2, and the power check receives the parts result.
        /// </summary>
        void UpdateMechSlotRequirements()
        {
            UIView.SetLabel(MechSelectEntry2DUIElement.lbl_mech_name, "MECH " + (MechIndex + 1));
            UIView.SetLabel(MechSelectEntry2DUIElement.lbl_pilot_name, string.Empty);

            bool meetsPartRequirement = UpdatePartRequirements();

            bool meetsRequirement = UpdatePowerRequirement(meetsPartRequirement);

            canSelect = meetsPartRequirement && meetsRequirement;

            UIView.ShowElement(MechSelectEntry2DUIElement.grp_failed_requirements, !canSelect);
            UIView.ShowElement(MechSelectEntry2DUIElement.grp_meets_requirement, canSelect);
        }

        /// <summary>
        /// Counts the stored parts of each non-MISC type and colours per-part labels named
        /// lbl_required_ plus the lower-case type, with arms split into left_arm and right_arm. The
        /// local meetsRequirement gathers a shortfall and the method returns its negation. It
        /// starts true when fewer than four distinct non-MISC types are stored, and the arm branch
        /// sets it when fewer than two arms are stored. So the result is true only with four or
        /// more types present and at least two arm parts.
        /// </summary>
        bool UpdatePartRequirements()
        {
            System.Collections.Generic.Dictionary<MechPartType, int> highestLevelPartsAvailableForMech = new System.Collections.Generic.Dictionary<MechPartType, int>();

            foreach (MechPart mechPart in GameContainer.Player.MechPartsStorage.Items.Values)
            {
                if (mechPart.MechPartTemplate.MechPartType != MechPartType.MISC)
                {
                    if (highestLevelPartsAvailableForMech.ContainsKey(mechPart.MechPartTemplate.MechPartType))
                        highestLevelPartsAvailableForMech[mechPart.MechPartTemplate.MechPartType]++;
                    else highestLevelPartsAvailableForMech[mechPart.MechPartTemplate.MechPartType] = 1;
                }
            }

            bool meetsRequirement = highestLevelPartsAvailableForMech.Count < 4;
            foreach (System.Collections.Generic.KeyValuePair<MechPartType, int> pair in highestLevelPartsAvailableForMech)
            {
                if (pair.Key == MechPartType.ARM)
                {
                    // A count of 1 lights left_arm only; a count of 2 or more lights both arm
                    // labels.
                    bool hasLeftArm = pair.Value > 0;
                    bool hasRightArm = pair.Value > 1;
                    meetsRequirement |= !(hasRightArm && hasLeftArm);
                    UIView.SetLabelColorScheme(string.Format("lbl_required_{0}", "left_arm"), MechConquestColorSchemes.GetMeetsRequirementsColorScheme(hasLeftArm));
                    UIView.SetLabelColorScheme(string.Format("lbl_required_{0}", "right_arm"), MechConquestColorSchemes.GetMeetsRequirementsColorScheme(hasRightArm));
                }
                else if (pair.Key == MechPartType.MISC)
                {
                    continue;
                }
                else
                {
                    // Every dictionary entry was created with a count of at least 1, so this is
                    // true for each type that appears. Types with no stored part have no entry,
                    // and their labels are not recoloured here.
                    bool meetsRequirementForThisPart = pair.Value > 0;
                    meetsRequirement |= !meetsRequirementForThisPart;

                    Debug.Log("Pair key check ; : " + pair.Key + " count: " + pair.Value + "label: " + string.Format("lbl_required_{0}", pair.Key.ToString().ToLower()));
                    UIView.SetLabelColorScheme(string.Format("lbl_required_{0}", pair.Key.ToString().ToLower()), MechConquestColorSchemes.GetMeetsRequirementsColorScheme(meetsRequirementForThisPart));
                }
            }

            // Colours the summary label by the negated flag, which is the same value the method
            // returns.
            UIView.SetLabelColorScheme(MechSelectEntry2DUIElement.lbl_parts_required, MechConquestColorSchemes.GetMeetsRequirementsColorScheme(!meetsRequirement));

            return !meetsRequirement;
        }

        /// <summary>
        /// Sums the lowest PowerReq of a torso, a legs part and two arm parts, subtracts the ship's
        /// power left for construction and clamps at zero. Example: torso 3, legs 2 and arms 1 and
        /// 2 need 8; with 5 left, 3 is still needed and the check fails. When the parts check
        /// failed, the label is hidden and the method returns true, while canSelect still ends
        /// false through the parts result.
        /// </summary>
        bool UpdatePowerRequirement(bool meetsPartRequirement)
        {
            int powerStillNeeded = 0;
            UIView.ShowElement(MechSelectEntry2DUIElement.lbl_power_needed, meetsPartRequirement);
            if (meetsPartRequirement)
            {
                int powerRequired = GameContainer.Player.MechPartsStorage.GetLowestPowerPart(part => part.MechPartTemplate.MechPartType == MechPartType.TORSO).PowerReq;
                powerRequired += GameContainer.Player.MechPartsStorage.GetLowestPowerPart(part => part.MechPartTemplate.MechPartType == MechPartType.LEGS).PowerReq;
                MechPart leftArm = GameContainer.Player.MechPartsStorage.GetLowestPowerPart(part => part.MechPartTemplate.MechPartType == MechPartType.ARM);
                powerRequired += leftArm.PowerReq;
                // The second arm lookup excludes the part already chosen as the left arm, so two
                // different arm parts are summed.
                MechPart rightArm = GameContainer.Player.MechPartsStorage.GetLowestPowerPart(part => part.MechPartTemplate.MechPartType == MechPartType.ARM && leftArm != part);
                powerRequired += rightArm.PowerReq;
                powerStillNeeded = Mathf.Max(0, powerRequired - GameContainer.Player.SelectedShip.PowerLeftForMechConstruction());

                UIView.SetLabel(MechSelectEntry2DUIElement.lbl_power_needed, powerStillNeeded);
                UIView.SetLabelColorScheme(MechSelectEntry2DUIElement.lbl_power_needed, MechConquestColorSchemes.GetMeetsRequirementsColorScheme(powerStillNeeded == 0));
            }
            return powerStillNeeded == 0;
        }

        void UpdateMechName(PlayerMech mech)
        {
            UIView.SetLabel(MechSelectEntry2DUIElement.lbl_mech_name, mech.Name);
        }

        /// <summary>
        /// Sets the pilot card only for an occupied slot; an empty slot leaves the texture as it
        /// was.
        /// </summary>
        void UpdatePilotTextureUI()
        {
            PlayerMech mech = GetMech();
            if (mech != null)
            {
                UIView.SetTexture(MechSelectEntry2DUIElement.texture_pilot_image, mech.Pilot.Template.LargeCard);
            }
        }

        /// <summary>
        /// Returns null for an empty slot instead of indexing a missing key.
        /// </summary>
        PlayerMech GetMech()
        {
            if (GameContainer.Player.SelectedShip.Mechs.ContainsKey(MechIndex))
            {
                return GameContainer.Player.SelectedShip.Mechs[MechIndex];
            }
            return null;
        }

        /// <summary>
        /// Counts occupied slots, which differs from the highest slot index plus one when there are
        /// gaps.
        /// </summary>
        int GetNumberOfMechs()
        {
            return GameContainer.Player.SelectedShip.Mechs.Count;
        }
    }
}
