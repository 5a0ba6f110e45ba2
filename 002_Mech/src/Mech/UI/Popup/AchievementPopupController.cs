/*
 * Shows one achievement. SetAchievementTemplate stores the template, and each OnEnabled fills the
 * name label, shows the brag group only for Facebook-connected players and passes the template's
 * reward data to the injected rewards sub-view registered in InitializeController. Both buttons
 * destroy the popup, and the brag button also sends the achievement id to the server.
 */
using Mech.GameData;
using Mech.Model.Achievements;
using Mech.Model.Player;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Views;
using Mech.UI.Views.Misc;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.UI.Popup;

namespace Mech.UI.Popup
{
	public class AchievementPopupController: PopupController
	{
		[Inject]
		private Connection connection;

		[Inject]
		private RewardsSubViewController rewardsController;

		/// <summary>
		/// Must be set through SetAchievementTemplate before the popup is enabled, because
		/// OnEnabled dereferences it.
		/// </summary>
		private AchievementTemplate template;

		public override string ViewFilePath
		{
			get
			{
				return "Popups/AchievementPopup";
			}
		}

		protected override void InitializeController()
		{
			base.InitializeController();

			RegisterSubViewController(rewardsController, AchievementPopupElement.grp_rewards);
		}

		protected override void OnEnabled()
		{
			base.OnEnabled();

			UIView.SetButtonHandler(AchievementPopupElement.btn_close, a => 
			    {
					Destroy();
				})

			    .SetButtonHandler(AchievementPopupElement.btn_fb_brag, a =>
			    {
					// Destroy is called first, but the field is still read afterwards, so the
					// packet carries the id of the achievement that was shown.
					Destroy();
					connection.SendPacket(new CM_ACHIEVEMENT_FB_BRAG
					{
						achievementId = template.AchievementId
					});
				});

			UIView.SetLabel(AchievementPopupElement.lbl_achievement_name, template.LocalizedName)
				  .ShowElement(AchievementPopupElement.grp_fb_brag, GameContainer.Player.FacebookUserInfo.IsConnectedToFacebook);	
			
			rewardsController.SetData(template.CreateRewardData());

		}

		public void SetAchievementTemplate(AchievementTemplate achievementTemplate)
		{
			template = achievementTemplate;
		}
	}
}
