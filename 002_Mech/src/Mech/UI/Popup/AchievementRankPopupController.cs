/*
 * Shows the player's current achievement rank with a close button. One rank value from the
 * player's achievements supplies the credit reward from AchievementRankHelper, the upper-cased
 * rank name and the lower-cased sprite name.
 */
using Mech.GameData;
using Mech.Model.Achievements;
using Mech.Model.Player;
using Mech.StaticData;
using Mech.UI.Views;
using Mech.Util;
using Toolbox.UI;
using Toolbox.UI.Popup;

namespace Mech.UI.Popup
{
	public class AchievementRankPopupController : PopupController
	{
		private AchievementTemplate template;

		public override string ViewFilePath
		{
			get
			{
				return "Popups/AchievementRankPopup";
			}
		}

		protected override void OnEnabled()
		{
			base.OnEnabled();

			// All values are read again on each enable, so reopening the popup after a rank change
			// shows the new rank.
			UIView.SetButtonHandler(AchievementRankPopupElement.btn_close, a =>
			{
				Destroy();
			})
				.SetLabel(AchievementRankPopupElement.lbl_credit_reward, AchievementRankHelper.GetCreditReward(GameContainer.Player.PlayerAchievements.AchievementRank))
				.SetLabel(AchievementRankPopupElement.lbl_rank_name, EnumUtil.EnumToString(GameContainer.Player.PlayerAchievements.AchievementRank).ToUpper())
				.SetSprite(AchievementRankPopupElement.sprt_rank_icon, GameContainer.Player.PlayerAchievements.AchievementRank.ToString().ToLower(), false);
		}
	}
}
