/*
 * Draws one bulletin entry with its message, author, planet, rank, age and a Facebook avatar when
 * one is available. It also has buttons that land the selected ship on the message's planet or
 * open the author's details. SetData can run before or after the view exists, so both SetData and
 * OnEnabled call UpdateUI. UpdateUI draws only once both the view and the data are present.
 */
using Mech.Facebook;
using Mech.GameData;
using Mech.Model.Helpers;
using Mech.Network.Packets;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;
using UI.View;

namespace Mech.UI.Views.GalacticWar.Bulletin
{
	public class BulletinMsgDynamicController : DynamicViewController
	{
		public BulletinMessagePacket data;

		private FacebookUserInfo fbUserInfo;
		[Inject]
		GalacticWarService galacticWarService;
		[Inject] private MechPopupService popupService;
		/// <summary>
		/// The 1-based order in which the parent built the list; entries 1 to 3 show the frame
		/// sprite.
		/// </summary>
		int position;

		public override string ViewFilePath
		{
			get { return "GalacticWar/BulletinMsg"; }
		}

		public void SetData(BulletinMessagePacket data, int position)
		{
			this.data = data;
			this.position = position;
			fbUserInfo = new FacebookUserInfo(data.playerFacebookId);

			UpdateUI();
		}

		protected override void OnEnabled()
		{
			// The handlers read data when clicked, so a later SetData changes which planet and
			// player they target.
			UIView.SetButtonHandler(BulletinMsgViewElement.btn_battle, 
				(a) => { galacticWarService.LandOnPlanet(GameContainer.Player.SelectedShip.UniqueId, data.planetId); });

			UIView.SetButtonHandler(BulletinMsgViewElement.btn_view,
				(a) => { popupService.DisplayPlayerDetailsPopup(data.playerOid); });

			UpdateUI();
		}

		void UpdateUI()
		{
			if(UIView == null || data == null)
				return;
			UIView.SetLabel(BulletinMsgViewElement.lbl_message, data.msg);
			UIView.SetLabel(BulletinMsgViewElement.lbl_name, data.playerName);
			UIView.SetLabel(BulletinMsgViewElement.lbl_planet_name, GalaxyWarDataHelper.GetPlanetName(data.planetId));
            UIView.SetLabel(BulletinMsgViewElement.lbl_position, data.playerRank);
            UIView.SetLabel(BulletinMsgViewElement.lbl_time, BulletinViewController.FormatTimeAgo(data.timeStamp));

			if(fbUserInfo.IsConnectedToFacebook)
			{
				UIView.SetTexture(BulletinMsgViewElement.texture_your_avatar, fbUserInfo.FacebookAvatar(150));
			}
		    // For example, position 3 shows the frame and position 4 hides it.
		    UIView.ShowElement(BulletinMsgViewElement.sprite_frame, position <= 3);
		}
	}
}
