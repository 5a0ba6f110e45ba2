/*
 * Fills a shared item-detail panel for either a mech part or a pilot from an ItemStatsOwner.
 * SetItemData stores the owner, resets the skill selection and, by default, calls UpdateUI.
 * UpdateUI writes the common fields and then branches. Pilots get card art, crit chance and three
 * active-skill buttons. Mech parts get type, power, up to three stat rows, range for arms and the
 * passive skill. A null owner blanks the panel. The static StatGroups and SkillGrooups tables map
 * a row or slot position to its UI element IDs.
 */
using System;
using Mech.Config;
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.Stats;
using Mech.Stats.Container;
using Mech.UI.Localization;
using Mech.UI.UIScripts;
using Mech.Util;
using UnityEngine;

namespace Mech.UI.Views.Hangar
{
	/* This class should provide a neat way to update all item UI pieces.
	 * All items(MechParts & Pilots) share most of their data, but some elements are 
	 *  exclusive to one type. That is the case with:
	 *		- Weapon stats:Range
	 *		- Active Skills
	 */
	public class ItemViewController
	{
		/// <summary>
		/// UpdateUI returns early while this is null.
		/// </summary>
		public UIView UIView;
		/// <summary>
		/// Null means an empty panel; skill buttons then do nothing.
		/// </summary>
		private ItemStatsOwner itemStatsOwner;

		/// <summary>
		/// Three stat rows; the array position is the index SetStatInfo receives, so rows fill top
		/// to bottom.
		/// </summary>
		private static StatGroup[] StatGroups =
		{
			new StatGroup
			{
				grp = ItemUI2DElement.grp_stat_1,
				lblType = ItemUI2DElement.lbl_stat_1_type,
				lblValue = ItemUI2DElement.lbl_stat_1_value,
				pbCurrent = ItemUI2DElement.pb_stat_1_current,
				pbMax = ItemUI2DElement.pb_stat_1_max_potential
			},
			new StatGroup
			{
				grp = ItemUI2DElement.grp_stat_2,
				lblType = ItemUI2DElement.lbl_stat_2_type,
				lblValue = ItemUI2DElement.lbl_stat_2_value,
				pbCurrent = ItemUI2DElement.pb_stat_2_current,
				pbMax = ItemUI2DElement.pb_stat_2_max_potential
			},
			new StatGroup
			{
				grp = ItemUI2DElement.grp_stat_3,
				lblType = ItemUI2DElement.lbl_stat_3_type,
				lblValue = ItemUI2DElement.lbl_stat_3_value,
				pbCurrent = ItemUI2DElement.pb_stat_3_current,
				pbMax = ItemUI2DElement.pb_stat_3_max_potential
			}
		};

		public ItemViewController(UIView uiView)
		{
			this.UIView = uiView;
			RegisterButtonHandlers();
		}

		/// <summary>
		/// Slot indexes 0 to 2 match the positions in SkillGrooups and in the owner's ActiveSkills
		/// array.
		/// </summary>
		void RegisterButtonHandlers()
		{
			UIView.SetButtonHandler(ItemUI2DElement.btn_skill_1, a => { DisplaySkillInfo(0); }, sound: false);
			UIView.SetButtonHandler(ItemUI2DElement.btn_skill_2, a => { DisplaySkillInfo(1); }, sound: false);
			UIView.SetButtonHandler(ItemUI2DElement.btn_skill_3, a => { DisplaySkillInfo(2); }, sound: false);
		}

		/// <summary>
		/// Element IDs of the three skill slots, used both to highlight the selected slot and to
		/// draw icons.
		/// </summary>
		private static SkillGroup[] SkillGrooups =
		{
			new SkillGroup
			{
				btn = ItemUI2DElement.btn_skill_1,
				spriteIcon = ItemUI2DElement.sprite_skill_1_icon,
				spriteBackground = ItemUI2DElement.sprite_skill_1_bg,
				spriteSelected = ItemUI2DElement.sprite_skill_1_selected
			},
			new SkillGroup
			{
				btn = ItemUI2DElement.btn_skill_2,
				spriteIcon = ItemUI2DElement.sprite_skill_2_icon,
				spriteBackground = ItemUI2DElement.sprite_skill_2_bg,
				spriteSelected = ItemUI2DElement.sprite_skill_2_selected
			},
			new SkillGroup
			{
				btn = ItemUI2DElement.btn_skill_3,
				spriteIcon = ItemUI2DElement.sprite_skill_3_icon,
				spriteBackground = ItemUI2DElement.sprite_skill_3_bg,
				spriteSelected = ItemUI2DElement.sprite_skill_3_selected
			}
		};

		/// <summary>
		/// Swaps the tap hint for the info group and highlights only the chosen slot.
		/// </summary>
		void DisplaySkillInfo(int skillSlot)
		{
			if (itemStatsOwner == null)
			{
				return;
			}

			//Toggle between the two main grps + selected interactables
			UIView.SetElementActive(ItemUI2DElement.lbl_tap_skill_to_view, false);
			UIView.SetElementActive(ItemUI2DElement.grp_skill_info, true);
			for (int i = 0; i < SkillGrooups.Length; i++)
			{
				UIView.ShowElement(SkillGrooups[i].spriteSelected, i == skillSlot);
			}

			//Update Text Description
			var skills = itemStatsOwner.ActiveSkills;
			// A slot past the end of ActiveSkills yields null, which hides the name, level and
			// description in UpdateSkillInfo.
			var skill = skills.Length > skillSlot ? skills[skillSlot] : null;
			UpdateSkillInfo(skill, itemStatsOwner.MechPartTemplate.MechPartType);
		}

		public ItemStatsOwner GetStatsOwner()
		{
			return this.itemStatsOwner;
		}

		/// <summary>
		/// Passing false for updateUI lets the caller store the data and redraw later.
		/// </summary>
		public void SetItemData(ItemStatsOwner itemStatsOwner, bool updateUI = true)
		{
			this.itemStatsOwner = itemStatsOwner;
			// The selection is reset on every data change, so a highlight from the previous item
			// does not carry over.
			ResetSelectedActiveSkill();
			if (updateUI)
			{
				UpdateUI();
			}
		}

		private void ResetSelectedActiveSkill()
		{
			UIView.SetElementActive(ItemUI2DElement.lbl_tap_skill_to_view, true);
			UIView.SetElementActive(ItemUI2DElement.grp_skill_info, false);
			for (int i = 0; i < SkillGrooups.Length; i++)
			{
				UIView.ShowElement(SkillGrooups[i].spriteSelected, false);
			}
		}

		public void UpdateUI()
		{
			if (UIView == null)
			{
				return;
			}

			if (this.itemStatsOwner != null)
			{
				//Common UI
				UpdateCommonUI();

				// Pilots keep the tap hint from ResetSelectedActiveSkill until a skill button is
				// pressed.
				if (itemStatsOwner.MechPartTemplate.IsPilot())
				{
					UIView.ShowElement(ItemUI2DElement.grp_mech_part, false);
					UIView.ShowElement(ItemUI2DElement.grp_pilot, true);
					
					UIView.SetLabel(ItemUI2DElement.lbl_desc_title, LocalizedString.LBL_BIO);
					UpdatePilotUI();
				}
				else
				{
					// Mech parts show the skill info at once, because their single passive skill
					// needs no tap to select.
					UIView.SetElementActive(ItemUI2DElement.lbl_tap_skill_to_view, false);
					UIView.SetElementActive(ItemUI2DElement.grp_skill_info, true);

					UIView.ShowElement(ItemUI2DElement.grp_mech_part, true);
					UIView.ShowElement(ItemUI2DElement.grp_pilot, false);
					
					UIView.SetLabel(ItemUI2DElement.lbl_desc_title, LocalizedString.LBL_DESCRIPTION);
					UpdateMechPartUI();
				}
			}
			else
			{
				// With no owner every field is blanked so nothing from the previous item stays
				// visible.
				UIView.SetLabel(ItemUI2DElement.lbl_item_type, string.Empty);
				UIView.SetLabel(ItemUI2DElement.lbl_power, string.Empty);

				UIView.ExecuteOnComponents<RankViewController>(ItemUI2DElement.rank_item, rc => rc.SetEmpty());

				for (int i = 0; i < StatGroups.Length; i++)
				{
					SetStatInfo(i, LocalizedString.EMPTY, 0, 0, 0);
				}
				UIView.ShowElement(ItemUI2DElement.grp_range, false);

				UIView.ShowElement(ItemUI2DElement.lbl_skill_name, false);
				UIView.ShowElement(ItemUI2DElement.lbl_skill_lvl, false);
				UIView.ShowElement(ItemUI2DElement.lbl_skill_desc, false);

				UIView.SetLabel(ItemUI2DElement.lbl_item_name, string.Empty);
				UIView.SetLabel(ItemUI2DElement.lbl_desc, string.Empty);
				// The level label shows "-" with an empty maximum.
				UIView.SetLabel(ItemUI2DElement.lbl_item_lvl, "-", string.Empty);
				UIView.SetLabel(ItemUI2DElement.lbl_crit_chance, string.Empty);

				UIView.ExecuteOnComponents<RankViewController>(ItemUI2DElement.rank_item, vc => { vc.SetEmpty(); });
				UIView.SetTexture(ItemUI2DElement.texture_pilot, string.Empty);
				// The pilot branch sets this to 0, 1; here it is 0, 0.
				UIView.SetAlpha(ItemUI2DElement.texture_pilot, 0, 0);
				UIView.SetTexture(ItemUI2DElement.texture_item, string.Empty);
				UIView.ShowElement(ItemUI2DElement.sprite_ability_icon, false);
			}
		}

		private void UpdateCommonUI()
		{
			var itemTemplate = itemStatsOwner.MechPartTemplate;
			UIView.SetLabel(ItemUI2DElement.lbl_item_name, itemTemplate.LocalizedName.ToLocalizedString());
			UIView.SetLabel(ItemUI2DElement.lbl_item_lvl, itemStatsOwner.Level, itemStatsOwner.MaxLevel);
			UIView.SetLabel(ItemUI2DElement.lbl_desc, itemTemplate.Description.ToLocalizedString());
			UIView.ExecuteOnComponents<RankViewController>(ItemUI2DElement.rank_item,
				vc => vc.SetRarity(itemTemplate.Rarity));
		}

		private void UpdatePilotUI()
		{
			// Stats are rebuilt from the owner on each redraw.
			var itemStats = new ItemStats(itemStatsOwner);

			UIView.SetLabel(ItemUI2DElement.lbl_crit_chance, itemStats.TotalCritChance);

			UIView.SetTexture(ItemUI2DElement.texture_pilot, itemStatsOwner.MechPartTemplate.LargeCard);
			UIView.SetAlpha(ItemUI2DElement.texture_pilot, 0, 1);

			UIView.SetLabel(ItemUI2DElement.lbl_skill_ability_title, LocalizedString.SKILL);

			var skills = itemStatsOwner.ActiveSkills;

			//Skills assigned
			for (int i = 0; i < SkillGrooups.Length; i++)
			{
				var spriteGroup = SkillGrooups[i];
				// Slots without a skill get null, which disables their button and hides the icon.
				var skill = skills.Length > i ? skills[i] : null;
				UpdateActiveSkillIcon(spriteGroup, skill);
			}
		}

		private void UpdateActiveSkillIcon(SkillGroup group, ActiveSkillTemplate skillTemplate)
		{
			// Only filled slots have an enabled button, so DisplaySkillInfo is normally reached
			// for slots that hold a skill.
			UIView.SetButtonEnabled(group.btn, skillTemplate != null);
			if (skillTemplate != null)
			{
				UIView.ShowElement(group.spriteIcon, true);

				UIView.SetSprite(group.spriteIcon, skillTemplate.Icon, makeSquare: true);

				UIView.SetSpriteColorScheme(group.spriteBackground,
					skillTemplate.SkillType.GetColorScheme());
			}
			else
			{
				UIView.ShowElement(group.spriteIcon, false);

				UIView.SetSpriteColorScheme(group.spriteBackground, "SKILL_INACTIVE");
			}
		}

		private void UpdateMechPartUI()
		{
			UIView.SetLabel(ItemUI2DElement.lbl_item_type,
				itemStatsOwner.MechPartTemplate.MechPartType.ToLocalizedString());
			UIView.SetLabel(ItemUI2DElement.lbl_power, itemStatsOwner.MechPartTemplate.PowerReq.ToString());

			UIView.SetTexture(ItemUI2DElement.texture_item, itemStatsOwner.MechPartTemplate.LargeCard);

			var itemStats = new ItemStats(itemStatsOwner);

			int totalAttack = itemStats.TotalAttack;
			int totalHp = itemStats.TotalHp;
			int totalSpeed = itemStats.TotalSpeed;
			int totalEvasion = itemStats.TotalEvasion;

			// Only positive stats take rows, in the order attack, HP, speed, evasion. A part with
			// only HP and evasion fills row 0 with HP, row 1 with evasion, and leaves row 2 empty.
			// A fourth positive stat is dropped by SetStatInfo's bounds check.
			int statGroupCount = 0;
			if (totalAttack > 0)
			{
				SetStatInfo(statGroupCount++, LocalizedString.STAT_DMG, totalAttack,
					itemStats.GetTotalAttackToBestAttackRatio(), itemStats.GetTotalMaxAttackToBestAttackRatio());
			}

			if (totalHp > 0)
			{
				SetStatInfo(statGroupCount++, LocalizedString.STAT_HP, totalHp,
					itemStats.GetTotalHpToBestHpRatio(), itemStats.GetTotalMaxHpToBestHpRatio());
			}

			if (totalSpeed > 0)
			{
				SetStatInfo(statGroupCount++, LocalizedString.STAT_SPD, totalSpeed,
					itemStats.GetTotalSpeedToBestSpeedRatio(), itemStats.GetTotalMaxSpeedToBestSpeedRatio());
			}

			if (totalEvasion > 0)
			{
				SetStatInfo(statGroupCount++, LocalizedString.STAT_EVASION, totalEvasion,
					itemStats.GetTotalEvasionToBestEvationRatio(), itemStats.GetTotalMaxEvasionToBestEvationRatio());
			}

			// Remaining rows get a value of 0, which hides them.
			for (int i = statGroupCount; i < StatGroups.Length; i++)
			{
				SetStatInfo(i, LocalizedString.EMPTY, 0, 0f, 0f);
			}

			var template = itemStatsOwner.MechPartTemplate;
			// Range is shown only for arm templates.
			var isArmType = template is ArmMechPartTemplate;
			UIView.ShowElement(ItemUI2DElement.grp_range, isArmType);
			UIView.ShowElement(ItemUI2DElement.lbl_range_type, isArmType);
			if (isArmType)
			{
				UIView.SetLabel(ItemUI2DElement.lbl_range_type, template.RangeType.ToLocalizedString());
			}

			var skill = itemStatsOwner.PassiveSkillTemplate;
			UIView.ShowElement(ItemUI2DElement.sprite_ability_icon, skill != null);
			if (skill != null)
			{
				UIView.SetSprite(ItemUI2DElement.sprite_ability_icon, skill.IconName);
			}

			// The passive skill shares the text area that active skills use for pilots.
			UpdateSkillInfo(itemStatsOwner.PassiveSkillTemplate, itemStatsOwner.MechPartTemplate.MechPartType);
		}

		private void UpdateSkillInfo(SkillTemplate skill, MechPartType mechPartType)
		{
			UIView.ShowElement(ItemUI2DElement.lbl_skill_name, skill != null);
			UIView.ShowElement(ItemUI2DElement.lbl_skill_lvl, skill != null);
			UIView.ShowElement(ItemUI2DElement.lbl_skill_desc, skill != null);

			// Every type other than ARM gets the active-skills title, and ARM gets the
			// passive-skills title.
			UIView.SetLabel(ItemUI2DElement.lbl_skill_ability_title,
				mechPartType != MechPartType.ARM
					? LocalizedString.ACTIVE_SKILLS
					: LocalizedString.PASSIVE_SKILLS);

			if (skill != null)
			{
				UIView.SetLabel(ItemUI2DElement.lbl_skill_name, skill.Name.ToLocalizedString());

				var activeSkillTemplate = skill as ActiveSkillTemplate;
				// Active skills format their description with FocusCost; other skills pass 0.
				UIView.SetLabel(ItemUI2DElement.lbl_skill_desc, skill.Description.ToLocalizedString(
					activeSkillTemplate == null ? 0 : activeSkillTemplate.FocusCost));

				UIView.SetLabel(ItemUI2DElement.lbl_skill_lvl, skill.Lvl);
			}
		}

		private void SetStatInfo(int statIndex, LocalizedString statName, int statValue, float bestRatio, float maxRatio)
		{
			// Indexes beyond the three rows are ignored.
			if (statIndex >= StatGroups.Length)
			{
				return;
			}

			var statgrp = StatGroups[statIndex];

			// A zero value hides the row and leaves its labels unchanged.
			UIView.ShowElement(statgrp.grp, statValue != 0);

			if (statValue != 0)
			{
				UIView.SetLabel(statgrp.lblType, statName);
				UIView.SetLabel(statgrp.lblValue, statValue.ToString());

				UIView.SetValue(statgrp.pbCurrent, bestRatio);
				UIView.SetValue(statgrp.pbMax, maxRatio);
			}
		}
	}

	/// <summary>
	/// UI element IDs of one stat row, with a label for type and value and bars for current and max
	/// potential.
	/// </summary>
	class StatGroup
	{
		public ItemUI2DElement lblType, lblValue;
		public ItemUI2DElement pbCurrent, pbMax;
		public ItemUI2DElement grp;
	}

	/// <summary>
	/// UI element IDs of one skill slot: its button, icon, background and selection highlight.
	/// </summary>
	class SkillGroup
	{
		public ItemUI2DElement btn;
		public ItemUI2DElement spriteIcon;
		public ItemUI2DElement spriteBackground;
		public ItemUI2DElement spriteSelected;
	}
}
