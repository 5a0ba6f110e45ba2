/*
 * Drives the hangar enhancement screen, where the player picks one item to enhance and selects
 * other inventory items to sacrifice to it. The screen previews the resulting level, progress and
 * gold cost before it sends the request. OnEnabled has to run before SetData, because SetData uses
 * the list and item view controllers that OnEnabled creates. Each selection change or inventory
 * removal rebuilds a working copy of the item's enhancement info from the item's own info plus the
 * selected sacrifices, and UpdateUI redraws from that copy. The server's answer arrives through
 * the packet listener, which redraws from a cleared selection on success or shows an error popup
 * otherwise.
 */
using System;
using System.Collections.Generic;
using Mech.Analytics;
using Mech.Config;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.Network;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;
using Toolbox.Network.Packets;
using Toolbox.UI;
using UI.View;

namespace Mech.UI.Views.Hangar
{
	public class ItemEnhancingController : SubViewController
	{
		[Inject] private ViewControllerFactory viewControllerFactory;
		[Inject] private MechGuiService guiService;
		[Inject] private StaticDataLoader sdl;
		[Inject] private ItemService itemService;
		[Inject] private MechPopupService popupService;
		[Inject] private GlobalEventDispatcher ged;
		[Inject] private MechPartFactory _mechPartFactory;
		[Inject] private MechAnalyticsService mechAnalyticsService;

		private ItemViewController enhancedItemController;
		private UIListItemViewController listController;
		private MechPart item;
		private MechPartsEquipSlot equipSlot;
		/// <summary>
		/// Items selected as feed, in the order they were selected; this list is passed as is to
		/// the enhance request.
		/// </summary>
		private List<MechPart> itemsToSacrifice = new List<MechPart>();
		/// <summary>
		/// Working copy of the item's enhancement info. Previews are written into this copy so that
		/// this class never modifies item.EnhanceInfo.
		/// </summary>
		private MechPartEnhancementInfo enhanceInfo;

		public ItemEnhancingController()
		{
		}

		internal void SetData(MechPart item, MechPartsEquipSlot equipSlot)
		{
			// Clears selections left over from the previous item before the list switches to
			// multi-selection.
			listController.UnselectItems();

			this.item = item;
			this.equipSlot = equipSlot;
			// Starts from an unmodified copy, so the preview first shows the item's current state.
			enhanceInfo = Clone(item.EnhanceInfo);

			enhancedItemController.SetItemData(_mechPartFactory.CreateEmulatedItem(item, enhanceInfo.enhanceLevel));
			listController.EnableSortingByRarity(true);
			listController.selectionModel = SelectionModel.MANY;
			itemsToSacrifice.Clear();
			UpdateListFilter();
			UpdateUI();
		}

		/// <summary>
		/// Turns rarity sorting off and returns the shared inventory list to single selection.
		/// </summary>
		internal void CleanUp()
		{
			item = null;
			listController.EnableSortingByRarity(false);
			listController.selectionModel = SelectionModel.ONE;
			listController.UnselectItems();
			itemsToSacrifice.Clear();
		}

		protected override void OnEnabled()
		{
			enhancedItemController = new ItemViewController(UIView.GetSubView(Hangar2DUIElement.subview_enhance_enhanced_item_info));

			UIView.SetButtonHandler(Hangar2DUIElement.btn_commit_enhance, element => OnConfirmClicked());

			listController = UIView.GetComponent<UIListItemViewController>(Hangar2DUIElement.uilist_inventory);
			listController.OnItemClicked += OnInventoryItemClicked;
			// Both subscriptions are removed in OnDisabled, and each enable adds them again, so
			// enable and disable calls must stay paired.
			ged.OnInventoryItemRemoved += OnInventoryItemRemoved;
		}

		protected override void OnDisabled()
		{
			listController.OnItemClicked -= OnInventoryItemClicked;
			ged.OnInventoryItemRemoved -= OnInventoryItemRemoved;
			listController.UnselectItems();
			item = null;
			itemsToSacrifice.Clear();
		}

		private void OnInventoryItemClicked(InventoryItemViewDynamicController controller, bool isSelected)
		{
			// Clicks are ignored when no item is set, as after CleanUp or OnDisabled.
			if (item != null)
			{
				if (isSelected)
				{
					// IsMaxLvl reads the preview, which already counts earlier selections, so once
					// they reach the max level any new pick is undone at once while deselecting
					// still works.
					if (IsMaxLvl())
					{
						controller.Selected = false;
					}
					else
					{
						itemsToSacrifice.Add(controller.GetItem());
					}
				}
				else
				{
					// Removing an item that is not in the list leaves the list unchanged.
					itemsToSacrifice.Remove(controller.GetItem());
				}
				RecalculateFeederContribution();
				UpdateUI();
			}
		}

		/// <summary>
		/// Recomputes the preview and cost when the inventory changes while an item is being
		/// enhanced.
		/// </summary>
		void OnInventoryItemRemoved(long itemOid)
		{
			if (item != null)
			{
				RecalculateFeederContribution();
				UpdateUI();
			}
		}


		private void OnConfirmClicked()
		{
			// Only sends the request; the preview is not applied locally, and the outcome is
			// handled in On_SM_MECH_PART_ENHANCE_RESULT.
			itemService.EnhanceItem(item, itemsToSacrifice);
		}

		void UpdateUI()
		{
			enhancedItemController.SetItemData(_mechPartFactory.CreateEmulatedItem(item, enhanceInfo.enhanceLevel));

			//Update Progress
			UIView.SetLabel(Hangar2DUIElement.lbl_enhance_lvl, enhanceInfo.enhanceLevel);
			UIView.SetLabel(Hangar2DUIElement.lbl_enhance_next_lvl, enhanceInfo.enhanceLevel + 1);
			if (IsMaxLvl())
			{
				UIView.SetValue(Hangar2DUIElement.pb_enhance, 1f);
			}
			else
			{
				// Progress within the current level, for example current 100, next 250, total 175
				// gives 75 / 150 = 0.5.
				float currentLevelUsedPoints = enhanceInfo.feederPointsTotal - enhanceInfo.feederPointsForCurrentLevel;
				float pointsNeededForNextLevel = enhanceInfo.feederPointsForNextLevel - enhanceInfo.feederPointsForCurrentLevel;
				UIView.SetValue(Hangar2DUIElement.pb_enhance, currentLevelUsedPoints / pointsNeededForNextLevel);
			}
			UIView.ShowElement(Hangar2DUIElement.lbl_enhance_already_max, IsMaxLvl());

			//Update Cost
			UIView.SetLabel(Hangar2DUIElement.lbl_enhance_cost, EnhanceCost());
			// The cost label switches to the requirement color when the stored gold falls short.
			UIView.SetLabelColorScheme(Hangar2DUIElement.lbl_enhance_cost, HasEnoughGoldToPay() ? "MAIN_FONT_BLUE" : "POPUP_REQUIREMENT_NOK");
			UIView.SetLabel(Hangar2DUIElement.lbl_credits, GameContainer.Player.SelectedShip.GoldInStorages);
			UpdateConfirmButtonUI();

			//Update Both items infos
			enhancedItemController.UpdateUI();

			UpdateInventoryInfo();
		}

		private void UpdateConfirmButtonUI()
		{
			// Commit needs at least one sacrifice and enough gold.
			UIView.SetButtonEnabled(Hangar2DUIElement.btn_commit_enhance, itemsToSacrifice.Count > 0 && HasEnoughGoldToPay());
		}

		private int EnhanceCost()
		{
			// Cost grows linearly, for example 3 sacrifices at a configured 50 cost 150.
			return itemsToSacrifice.Count * GameContainer.ClientConfig.Get<int>(ClientConfigKey.ENHANCEMENT_COST_PER_SACRIFICED_ITEM);
		}

		private bool HasEnoughGoldToPay()
		{
			return GameContainer.Player.SelectedShip.GoldInStorages >= EnhanceCost();
		}

		private void UpdateInventoryInfo()
		{
			UIView.SetLabel(Hangar2DUIElement.lbl_inventory_count, GetInventoryCount(), GetInventoryMaxCount());
			UIView.SetLabel(Hangar2DUIElement.lbl_inventory_type, item is Pilot ? LocalizedString.ITEM_TYPE_PILOTS : LocalizedString.ITEM_TYPE_ITEMS);
		}

		private void UpdateListFilter()
		{
			// Pilots are filtered to the pilot slot, and every other slot lists all mech parts.
			if (equipSlot == MechPartsEquipSlot.PILOT)
			{
				listController.SetSlotFilter(equipSlot);
			}
			else
			{
				listController.SetPartsOnlyFilter();
			}
		}

		/// <summary>
		/// Rebuilds from the base each time instead of adding or subtracting, so deselection needs
		/// no special handling.
		/// </summary>
		void RecalculateFeederContribution()
		{
			//Reset to base
			enhanceInfo = Clone(item.EnhanceInfo);

			//Add total of the sacrificed items
			int pointsFromSacrifices = 0;
			foreach (MechPart part in itemsToSacrifice)
			{
				//Sacrificing the same template gives a bonus
				int enhanceMod = (part.MechPartTemplate == item.MechPartTemplate) ? 3 : 1;

				// Base feed is rarity strength, tripled for the same template, for example
				// strength 10 gives 30, or 10 for a different template.
				pointsFromSacrifices += GetFeederStrength(part.MechPartTemplate.Rarity) * enhanceMod;
				// Points already invested in the sacrificed part pass on partly.
				pointsFromSacrifices += CalculatePartiallySacrificedFeed(part.EnhanceInfo.feederPointsTotal);
			}

			//Update the total points
			int totalPoint = enhanceInfo.feederPointsTotal + pointsFromSacrifices;
			int maxPointsForMaxLevel = GetFeederPointsForMaxLvl();
			// Clamps to the max-level total so surplus feed is dropped; UpdateEnhanceInfo then
			// derives the level and thresholds from the total.
			if (totalPoint > maxPointsForMaxLevel)
			{
				totalPoint = maxPointsForMaxLevel;
			}
			_mechPartFactory.UpdateEnhanceInfo(enhanceInfo, totalPoint, item.MaxLevel);
		}

		private int CalculatePartiallySacrificedFeed(int feeder)
		{
			// The int cast truncates, for example 7 points with a mod of 0.25 gives 1.75, which
			// becomes 1.
			return (int)(feeder * sdl.DATA.ItemEnhancementData.FeedPointsModFromSacrificedItems);
		}

		int GetFeederStrength(Rarity rarity)
		{
			return sdl.DATA.ItemEnhancementData.FeederStrengthList[rarity].FeederStrength;
		}

		int GetFeederPointsForMaxLvl()
		{
			int[] pointsForLevels = sdl.DATA.ItemEnhancementData.FeedPointsForLevels;
			// The table's last entry is the total needed for max level; an empty table would throw
			// here.
			return pointsForLevels[pointsForLevels.Length - 1];
		}

		private int GetInventoryCount()
		{
			return listController.Count;
		}

		int GetInventoryMaxCount()
		{
			return GameContainer.Player.GetMaxMechPartsStorageCapacity();
		}

		private bool IsMaxLvl()
		{
			return enhanceInfo.enhanceLevel == item.MaxLevel;
		}

		[PacketListener]
		void On_SM_MECH_PART_ENHANCE_RESULT(SM_MECH_PART_ENHANCE_RESULT packet)
		{
			// A failed result shows the result value in an error popup and leaves the selection
			// untouched.
			if (packet.result != MechPartEnhanceResult.SUCCESS)
			{
				popupService.DisplayErrorPopupController("Error while enhancing item " + packet.result, null);
			}
			else
			{
				// On success the preview is rebuilt from the item's current info with no
				// sacrifices, and analytics logs the level taken from that rebuilt copy.
				enhanceInfo = Clone(item.EnhanceInfo);
				itemsToSacrifice.Clear();
				RecalculateFeederContribution();
				UpdateUI();
				mechAnalyticsService.LogEnhanceItem(equipSlot, item.MechPartTemplate.Rarity, enhanceInfo.enhanceLevel);
			}
		}

		/// <summary>
		/// Copies the four fields into a new instance so preview changes stay off the source.
		/// </summary>
		static MechPartEnhancementInfo Clone(MechPartEnhancementInfo info)
		{
			return new MechPartEnhancementInfo
			{
				enhanceLevel = info.enhanceLevel,
				feederPointsForCurrentLevel = info.feederPointsForCurrentLevel,
				feederPointsForNextLevel = info.feederPointsForNextLevel,
				feederPointsTotal = info.feederPointsTotal
			};
		}
	}
}
