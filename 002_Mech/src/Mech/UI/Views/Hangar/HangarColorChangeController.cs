/*
 * Lets the player repaint parts of the hangar mech with one of six palette colours: each pick is
 * previewed on the 3D model and charged in diamonds per changed part when committed. ShowPanel
 * activates the panel and MechPartSelected picks the slot. The swatch buttons call SetColor, which
 * records pending colours in SetColors. OnCommitClicked checks the balance and passes ColorChange
 * to a confirmation popup; ColorChange snapshots the pending colours and sends them.
 * On_SM_MECH_PAINT_RESULT stores the snapshot in the mech's parts on OK, while hide and discard
 * revert previews to each part's stored colour.
 */
using System.Collections.Generic;
using System.Linq;
using Mech.Analytics;
using Mech.Config;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.Model.Player.Settings;
using Mech.Network.Packets;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.UI.Views.Hangar;
using Mech.Util;
using UI.View;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using UnityEngine;

namespace Mech.UI.Views.Hangar {
	public class HangarColorChangeController : SubViewController {
		[Inject]
		private Hangar2DUIController hangarController;
		[Inject]
		private MechPopupService popupController;
		[Inject]
		private Connection connection;

		/// <summary>
		/// While false, part selections are ignored and paint results do not redraw the panel;
		/// ShowPanel sets it and OnHidePanelClicked clears it.
		/// </summary>
		private bool IsActive = false;
		private MechPartsEquipSlot _selectedEquipSlot = MechPartsEquipSlot.NONE;
		/// <summary>
		/// Pending colours per slot; a slot stays here only while its preview differs from the
		/// part's stored colour, so Count equals the number of parts to be charged.
		/// </summary>
		private Dictionary<MechPartsEquipSlot, Color32> SetColors = new Dictionary<MechPartsEquipSlot, Color32>();
		/// <summary>
		/// Copy of SetColors taken when the request is sent, so the result handler applies what was
		/// sent even if picks continue meanwhile.
		/// </summary>
		private Dictionary<MechPartsEquipSlot, Color32> SentColors = new Dictionary<MechPartsEquipSlot, Color32>();
		private PlayerMech SentMech;

		protected override void OnEnabled() {
			UIView.SetButtonHandler(MechColorViewElement.btn_hide_color_panel, a => OnHidePanelClicked());
			UIView.SetButtonHandler(MechColorViewElement.btn_color_discard, a => OnDiscardClicked());
			UIView.SetButtonHandler(MechColorViewElement.btn_color_continue, a => OnContinueClicked());
			UIView.SetButtonHandler(MechColorViewElement.btn_commit_changes, a => OnCommitClicked());
			// UpdateUI is handed to the palette editor so the swatches re-read the saved colours
			// after editing.
			UIView.SetButtonHandler(MechColorViewElement.btn_edit_palette, a => popupController.DisplayModifyColorPalettePopup(UpdateUI));

			UIView.SetButtonHandler(MechColorViewElement.sprite_color_1, a => SetColor(1));
			UIView.SetButtonHandler(MechColorViewElement.sprite_color_2, a => SetColor(2));
			UIView.SetButtonHandler(MechColorViewElement.sprite_color_3, a => SetColor(3));
			UIView.SetButtonHandler(MechColorViewElement.sprite_color_4, a => SetColor(4));
			UIView.SetButtonHandler(MechColorViewElement.sprite_color_5, a => SetColor(5));
			UIView.SetButtonHandler(MechColorViewElement.sprite_color_6, a => SetColor(6));
		}

		public void ShowPanel() {
			IsActive = true;
			UpdateUI();
		}

		public void MechPartSelected(Hangar2DUIController.DisplayedMechPart dmp) {
			if (!IsActive) return;
			_selectedEquipSlot = dmp.equipSlot;
			UpdateUI();
		}

		private void UpdateUI() {
			// With no part selected the summary shows the total for pending changes and the price
			// of a single part.
			if (_selectedEquipSlot == MechPartsEquipSlot.NONE) {
				UIView.ShowElement(MechColorViewElement.grp_part_not_selected, true);
				UIView.ShowElement(MechColorViewElement.grp_color_part_selected, false);
				UIView.SetLabel(MechColorViewElement.lbl_color_cost, TotalPaintingCost());
				UIView.SetLabel(MechColorViewElement.lbl_description, SinglePartModificationCost());
			} else {
				UIView.ShowElement(MechColorViewElement.grp_part_not_selected, false);
				UIView.ShowElement(MechColorViewElement.grp_color_part_selected, true);
				UIView.SetLabel(MechColorViewElement.lbl_mech_part_selected, _selectedEquipSlot.ToInventoryTypeLocalizedString());
				UIView.GetComponent<UISprite>(MechColorViewElement.sprite_color_1).color = GetColor(1);
				UIView.GetComponent<UISprite>(MechColorViewElement.sprite_color_2).color = GetColor(2);
				UIView.GetComponent<UISprite>(MechColorViewElement.sprite_color_3).color = GetColor(3);
				UIView.GetComponent<UISprite>(MechColorViewElement.sprite_color_4).color = GetColor(4);
				UIView.GetComponent<UISprite>(MechColorViewElement.sprite_color_5).color = GetColor(5);
				UIView.GetComponent<UISprite>(MechColorViewElement.sprite_color_6).color = GetColor(6);
			}
		}

		private void SetColor(int colorIndex) {
			if (_selectedEquipSlot == MechPartsEquipSlot.NONE) return;

			Color32 setColor = GetColor(colorIndex);

			PlayerMech mech = hangarController.displayedMech.mech;
			mech.Mech3D.SetColor(_selectedEquipSlot, setColor);
			SetColors[_selectedEquipSlot] = setColor;

			// Choosing the colour the part already has drops the entry, so picking another colour
			// and then the original again costs nothing; the preview is still applied above.
			if (setColor.Equals(GetActualColor(_selectedEquipSlot))) {
				SetColors.Remove(_selectedEquipSlot);
			}
		}

		private void OnDiscardClicked() {
			// Only the selected slot is reverted; other slots keep their pending colours and their
			// cost.
			hangarController.displayedMech.mech.Mech3D.SetColor(_selectedEquipSlot, GetActualColor(_selectedEquipSlot));
			SetColors.Remove(_selectedEquipSlot);
			hangarController.DeselectMechPart();
			_selectedEquipSlot = MechPartsEquipSlot.NONE;
			UpdateUI();
		}

		private void OnContinueClicked() {
			hangarController.DeselectMechPart();
			_selectedEquipSlot = MechPartsEquipSlot.NONE;
			UpdateUI();
		}

		private void OnHidePanelClicked() {
			// Every pending preview is reverted before the clear, so leaving without committing
			// restores the stored colours on the model.
			foreach(MechPartsEquipSlot slot in SetColors.Keys) {
				hangarController.displayedMech.mech.Mech3D.SetColor(slot, GetActualColor(slot));
			}
			SetColors.Clear();
			IsActive = false;
			hangarController.panelsController.GoBack();
		}

		private void OnCommitClicked() {
			// Cost is recomputed from SetColors on each call: with a configured part cost of 5 and
			// three changed parts, both the balance check and the confirmation use 15.
			if (GameContainer.Player.Diamonds < TotalPaintingCost()) {
				popupController.DisplayDiamondPurchasePopup(DiamondPurchaseInitiator.MECH_PAINTING);
			} else {
				popupController.DisplayDiamondSpendConfirm(
					TotalPaintingCost(),
					LocalizedString.MECH_PAINTING,
					DiamondPurchaseInitiator.MECH_PAINTING,
					ColorChange
				);
			}
		}

		private int SinglePartModificationCost() {
			return GameContainer.ClientConfig.Get<int>(ClientConfigKey.MECH_PART_PAINT_COST_DIAMONDS);
		}

		private int TotalPaintingCost() {
			return NumberOfModifiedElements() * SinglePartModificationCost();
		}

		private int NumberOfModifiedElements() {
			return SetColors.Count;
		}

		private Color32 GetColor(int index) {
			Color32 color = MechPart.DEFAULT_ITEM_COLOR;
			// Indexes outside 1 to 6 fall back to the default item colour without reading
			// settings.
			if (index >= 1 && index <= 6) {
				color = GetColorFromSettings(index);
			}
			return color;
		}

		private PlayerSettingKey GetSettingsKeyForIndex(int index) {
			// Enum.Parse throws if no COLOR_SLOT_ member exists for the index, so each index 1 to
			// 6 reaching here needs one.
			return (PlayerSettingKey) System.Enum.Parse(typeof(PlayerSettingKey), "COLOR_SLOT_" + index);
		}

		private Color32 GetColorFromSettings(int index) {
			PlayerSettingKey key = GetSettingsKeyForIndex(index);

			PlayerSettings settings = GameContainer.Player.PlayerSettings;
			// A saved player value wins; otherwise the configured palette entry at the same
			// position is used.
			int color = settings.Get(key, GetDefaultPaletteColor(index));
			return ColorUtil.ToColor32(color);
		}

		private int GetDefaultPaletteColor(int index) {
			List<int> colors = GameContainer.ClientConfig.Get<List<int>>(ClientConfigKey.MECH_COLOR_PALETTE);
			// Palette positions are 1-based and the config list is 0-based: index 3 reads
			// colors[2], and with only two entries it returns -1 instead.
			index--;
			if (colors.Count <= index) {
				return -1;
			}
			return colors[index];
		}

		private Color32 GetActualColor(MechPartsEquipSlot equipSlot) {
			PlayerMech mech = hangarController.displayedMech.mech;
			// The part's stored colour is the baseline for what counts as a change; slots without
			// a case, NONE included, compare against the default item colour.
			switch (equipSlot) {
				case MechPartsEquipSlot.LEFT_ARM: return mech.LeftArm.Color;
				case MechPartsEquipSlot.RIGHT_ARM: return mech.RightArm.Color;
				case MechPartsEquipSlot.TORSO: return mech.Torso.Color;
				case MechPartsEquipSlot.LEGS: return mech.Legs.Color;
				default: return MechPart.DEFAULT_ITEM_COLOR;
			}
		}

		[PacketListener]
		private void On_SM_MECH_PAINT_RESULT(SM_MECH_PAINT_RESULT packet) {
			// Results that arrive after the panel has closed still update the colours that were
			// sent. OnHidePanelClicked has already reverted and cleared the pending colours.
			PlayerMech mech = SentMech ?? hangarController.displayedMech.mech;
			// A non-OK result leaves SetColors and the previews in place, so the same changes can
			// be committed again.
			if (packet.result == MechPaintResult.OK) {
				foreach (var e in SentColors) {
					mech.Mech3D.SetColor(e.Key, e.Value);
					// Both the model and the part's stored Color are written, so later
					// GetActualColor comparisons treat these colours as the new baseline.
					switch (e.Key) {
						case MechPartsEquipSlot.LEGS:
							mech.Legs.Color = e.Value;
							break;
						case MechPartsEquipSlot.TORSO:
							mech.Torso.Color = e.Value;
							break;
						case MechPartsEquipSlot.LEFT_ARM:
							mech.LeftArm.Color = e.Value;
							break;
						case MechPartsEquipSlot.RIGHT_ARM:
							mech.RightArm.Color = e.Value;
							break;
					}
				}
				// Clears every pending colour, including any picked after the request was sent.
				SetColors.Clear();
			}
			if (!IsActive) return;
			UpdateUI();
		}

		private void ColorChange() {
			// Copying keeps later picks out of what the result handler applies; SentMech fixes the
			// target in case another mech is displayed when the result arrives.
			SentColors = new Dictionary<MechPartsEquipSlot, Color32>(SetColors);
			SentMech = hangarController.displayedMech.mech;
			MechPartColorInfoPacket[] colorInfos = new MechPartColorInfoPacket[SetColors.Count];
			int i = 0;
			// Entries go into the packet in dictionary enumeration order, each colour packed to an
			// int with ToInt.
			foreach(var colorSet in SetColors) {
				colorInfos[i] = new MechPartColorInfoPacket {
					slot = colorSet.Key,
					colorRgb = colorSet.Value.ToInt()
				};
				i ++;
			}
			connection.SendPacket(new CM_MECH_PAINT {
				mechOid = hangarController.displayedMech.mech.MechUniqueId,
				colorChanges = colorInfos
			});
		}
	}
}
