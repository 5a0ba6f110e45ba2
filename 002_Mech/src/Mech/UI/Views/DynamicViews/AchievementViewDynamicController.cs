/*
 * Renders one entry of the achievements list from an AchievementTemplate and the player's
 * progress. UpdateUI runs on every enable and picks one of three states in a fixed order:
 * prerequisite achievement missing, ship level too low, or open (completed or available). It then
 * toggles which description label is visible and dims the text of locked entries. The rewards
 * sub-view is registered once at initialization and refilled with the template's reward data on
 * each update. The caller must set AchievementTemplate and IsNew before the view is enabled.
 */
using Mech.GameData;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Views.Misc;
using Toolbox.DependencyInjection;
using UI.View;

namespace Mech.UI.Views.DynamicViews
{
	public class AchievementViewDynamicController : DynamicViewController
	{
		[Inject]
		private StaticDataLoader staticDataLoader;
		[Inject]
		private RewardsSubViewController rewardsController;

		public AchievementTemplate AchievementTemplate;
		public bool IsNew;

		/// <summary>
		/// Opacity given to the text of locked entries; open entries are reset to full opacity of
		/// 1.
		/// </summary>
		private float UNAVAILABLE_ALPHA = 0.25f;

		public override string ViewFilePath
		{
			get
			{
				return "MainMenu/AchievementItem";
			}
		}

		protected override void InitializeController()
		{
			base.InitializeController();
			// Binds the injected rewards controller to the grp_rewards group, so the SetData call
			// at the end of UpdateUI fills that part of this item.
			RegisterSubViewController(rewardsController, AchievementItem2DUIElement.grp_rewards);
		}

		protected override void OnEnabled()
		{
			UpdateUI();
		}

		public void UpdateUI()
		{
			LocalizedString stateText;
			// A prerequisite id of 0 means there is none. This check runs before the ship-level
			// one, so an entry that fails both shows the missing prerequisite's name rather than
			// the level.
			if (AchievementTemplate.RequiredCompletedAchievementId != 0 && !GameContainer.Player.PlayerAchievements.CompletedAchievementIds.Contains(AchievementTemplate.RequiredCompletedAchievementId))
			{
				// Looked up only to show the prerequisite's localized name in the unavailable
				// label.
				AchievementTemplate requiredAchievement = staticDataLoader.DATA.AchievementData.Achievements[AchievementTemplate.RequiredCompletedAchievementId];
				stateText = LocalizedString.LBL_UNAVAILABLE;
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_description, false);
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_unavailable, true);
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_unavailable_ship, false);
				UIView.SetLabel(AchievementItem2DUIElement.lbl_unavailable, global::Localization.instance.Get(requiredAchievement.LocalizedName.ToString()));
				SetTextAlpha(UNAVAILABLE_ALPHA);
			}
			else if (AchievementTemplate.RequiredShipLevel != 0 && GameContainer.Player.GetMaxShipLevel() < AchievementTemplate.RequiredShipLevel)
			{
				// Reached when any prerequisite is met but the player's best ship level is below
				// the required one; a required level of 0 means there is no level gate. For
				// example, required 5 with a best ship of 4 lands here and shows 5.
				stateText = LocalizedString.LBL_UNAVAILABLE;
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_description, false);
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_unavailable, false);
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_unavailable_ship, true);
				UIView.SetLabel(AchievementItem2DUIElement.lbl_unavailable_ship, AchievementTemplate.RequiredShipLevel);
				SetTextAlpha(UNAVAILABLE_ALPHA);
			}
			else
			{
				// Open entries read Completed when the player's completed set contains this
				// achievement's own id, and Available otherwise.
				stateText = GameContainer.Player.PlayerAchievements.CompletedAchievementIds.Contains(AchievementTemplate.AchievementId) ? LocalizedString.LBL_COMPLETED : LocalizedString.LBL_AVAILABLE;
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_unavailable, false);
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_unavailable_ship, false);
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_description, true);
				UIView.SetLabel(AchievementItem2DUIElement.lbl_description, AchievementTemplate.LocalizedDescription);
				SetTextAlpha(1f);
			}

			// New entries hide the state label; other entries hide the new marker and show the
			// state text instead.
			if (IsNew)
			{
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_state, false);
			}
			else
			{
				UIView.SetElementActive(AchievementItem2DUIElement.lbl_new, false);
				UIView.SetLabel(AchievementItem2DUIElement.lbl_state, stateText);
			}

			UIView.SetLabel(AchievementItem2DUIElement.lbl_state, stateText);
			UIView.SetLabel(AchievementItem2DUIElement.lbl_name, AchievementTemplate.LocalizedName);
			// Rebuilds the reward data from the template on every update, so the rewards sub-view
			// always matches the current template.
			rewardsController.SetData(AchievementTemplate.CreateRewardData());
		}

		private void SetTextAlpha(float alphaAmount)
		{
			UIView.SetAlpha(Achievment2DUIElement.lbl_description, 0f, alphaAmount);
			UIView.SetAlpha(Achievment2DUIElement.lbl_name, 0f, alphaAmount);
			UIView.SetAlpha(Achievment2DUIElement.lbl_reward_1, 0f, alphaAmount);
			UIView.SetAlpha(Achievment2DUIElement.lbl_reward_2, 0f, alphaAmount);
			UIView.SetAlpha(Achievment2DUIElement.lbl_reward_3, 0f, alphaAmount);
			UIView.SetAlpha(Achievment2DUIElement.lbl_state, 0f, alphaAmount);
		}
	}
}
