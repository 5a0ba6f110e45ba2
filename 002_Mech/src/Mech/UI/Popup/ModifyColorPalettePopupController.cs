/*
 * Lets the player edit six palette colors. One slot is selected at a time, and a color chosen on
 * the ColorPicker is saved as the player setting COLOR_SLOT_n for that slot. Every slot change or
 * color pick calls UpdateUI, which redraws the selection markers and repaints each swatch from the
 * stored settings. A slot with no stored value shows the matching entry of the MECH_COLOR_PALETTE
 * client config list. The close button destroys the popup and then runs OnCloseCallback if one is
 * set.
 */
#region Using Statements

using System;

using UnityEngine;

using Mech.UI.UIScripts;
using Mech.UI.Views;

using Mech.GameData;
using Mech.Model.MechParts;

using Mech.Model.Player.Settings;

using Toolbox.DependencyInjection;

using Toolbox.UI.Popup;

using Mech.Util;

#endregion

namespace Mech.UI.Popup
{
	public class ModifyColorPalettePopupController : PopupController
	{
		#region Dependencies

		[Inject]
		private PlayerSettingsManager playerSettingsManager;

		#endregion

		/// <summary>
		/// Read when the close button is clicked, so it may be assigned after the popup is
		/// displayed.
		/// </summary>
		public Action OnCloseCallback;

		/// <summary>
		/// Slot numbers run from 1 to 6, and slot 1 starts selected.
		/// </summary>
		private int selectedIndex = 1;

		public override string ViewFilePath
		{
			get
			{
				return "Popups/ModifyColorPalettePopup";
			}
		}

		protected override void OnEnabled()
		{
			UIView.SetButtonHandler(ModifyColorPalettePopupViewElement.btn_close, a => { Destroy(); if(OnCloseCallback != null) OnCloseCallback(); });
			UIView.SetButtonHandler(ModifyColorPalettePopupViewElement.sprite_color_1, a => { SelectedSlot(1); });
			UIView.SetButtonHandler(ModifyColorPalettePopupViewElement.sprite_color_2, a => { SelectedSlot(2); });
			UIView.SetButtonHandler(ModifyColorPalettePopupViewElement.sprite_color_3, a => { SelectedSlot(3); });
			UIView.SetButtonHandler(ModifyColorPalettePopupViewElement.sprite_color_4, a => { SelectedSlot(4); });
			UIView.SetButtonHandler(ModifyColorPalettePopupViewElement.sprite_color_5, a => { SelectedSlot(5); });
			UIView.SetButtonHandler(ModifyColorPalettePopupViewElement.sprite_color_6, a => { SelectedSlot(6); });

			// A picked color always applies to whichever slot is selected at the moment of the
			// pick.
			UIView.GetComponent<ColorPicker>(ModifyColorPalettePopupViewElement.texture_colors).OnColorPicked += SetColor;
			UpdateUI();
		}

		private void UpdateUI()
		{
			// Updates the visuals for the slots
			UIView.ShowElement(ModifyColorPalettePopupViewElement.slot_selected_1, selectedIndex == 1);
			UIView.ShowElement(ModifyColorPalettePopupViewElement.slot_selected_2, selectedIndex == 2);
			UIView.ShowElement(ModifyColorPalettePopupViewElement.slot_selected_3, selectedIndex == 3);
			UIView.ShowElement(ModifyColorPalettePopupViewElement.slot_selected_4, selectedIndex == 4);
			UIView.ShowElement(ModifyColorPalettePopupViewElement.slot_selected_5, selectedIndex == 5);
			UIView.ShowElement(ModifyColorPalettePopupViewElement.slot_selected_6, selectedIndex == 6);

			// Colors are read again from settings on every redraw, so a saved pick shows up
			// immediately after SetColor.
			UIView.GetComponent<UISprite>(ModifyColorPalettePopupViewElement.sprite_color_1).color = GetColor(1);
			UIView.GetComponent<UISprite>(ModifyColorPalettePopupViewElement.sprite_color_2).color = GetColor(2);
			UIView.GetComponent<UISprite>(ModifyColorPalettePopupViewElement.sprite_color_3).color = GetColor(3);
			UIView.GetComponent<UISprite>(ModifyColorPalettePopupViewElement.sprite_color_4).color = GetColor(4);
			UIView.GetComponent<UISprite>(ModifyColorPalettePopupViewElement.sprite_color_5).color = GetColor(5);
			UIView.GetComponent<UISprite>(ModifyColorPalettePopupViewElement.sprite_color_6).color = GetColor(6);
		}

		private void SelectedSlot(int slot)
		{
			selectedIndex = slot;
			UpdateUI();
		}

		/// <summary>
		/// The color is stored as an int through ToInt and read back with ToColor32 when the
		/// swatches are drawn.
		/// </summary>
		private void SetColor(Color32 color)
		{
			// Set the palette color for the selected slot
			playerSettingsManager.SetPlayerSetting(GetSettingsKeyForIndex(selectedIndex), color.ToInt());
			UpdateUI();
		}

		private Color32 GetColor(int index)
		{
			var newColor = MechPart.DEFAULT_ITEM_COLOR;

			// Indexes outside 1 to 6 fall back to MechPart.DEFAULT_ITEM_COLOR without touching
			// settings.
			if(index >= 1 && index <= 6)
			{
				newColor = GetColorFromSettings(index);
			}
			return newColor;
		}

		private PlayerSettingKey GetSettingsKeyForIndex(int index)
		{
			// Builds the enum name from the slot number, for example 3 gives COLOR_SLOT_3;
			// Enum.Parse throws ArgumentException if no member has that name.
			return (PlayerSettingKey) Enum.Parse(typeof(PlayerSettingKey), "COLOR_SLOT_" + index);
		}

		private Color32 GetColorFromSettings(int index)
		{
			var playerSettingKey = GetSettingsKeyForIndex(index);
			var playerSettings = GameContainer.Player.PlayerSettings;
			// The configured default is used only when the player has no stored value for this
			// key.
			var color = playerSettings.Get<int>(playerSettingKey, GetDefaultPaletteColor(index));
			return color.ToColor32();
		}

		private int GetDefaultPaletteColor(int index)
		{
			var defaultPalettes = GameContainer.ClientConfig.Get<System.Collections.Generic.List<int>>(Config.ClientConfigKey.MECH_COLOR_PALETTE);
			// Slots are 1-based but the config list is 0-based, so slot 3 reads element 2; with a
			// two-entry list, slot 3 gets -1 instead of an index error.
			index--;
			if(defaultPalettes.Count <= index)
				return -1;
			
			return defaultPalettes[index];
		}
	}
}
