/*
 * Shows the invite panel. OnEnabled attaches handlers to the hide and invite buttons and then
 * fills the user id and referral count labels. Hiding goes through MechGuiService, and the invite
 * buttons hand off to the injected popup, social and browser services.
 */
using Mech.Facebook;
using Mech.GameData;
using Mech.SocialPlatforms;
using Mech.UI.Popup;
using ToolboxScripts.UI;
using Toolbox.UI;
using Toolbox.DependencyInjection;

namespace Mech.UI.Views.MainMenu.Invite
{
    public class InvitePanel2DUIController : ViewController
    {
        [Inject]
        private MechPopupService popupService;
        [Inject]
        private FacebookService facebookService;
        [Inject]
        private BrowserService browserService;
        [Inject]
        private MechGuiService guiService;

        public override string ViewFilePath
        {
            get
            {
                return "MainMenu/InvitePanelUI2D";
            }
        }

        /// <summary>
        /// Overridden to true, so this panel is one that disables the 3D UI camera while it is
        /// shown.
        /// </summary>
        protected override bool Disables3DUICamera
        {
            get
            {
                return true;
            }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            this.UIView.SetButtonHandler(AchievementsPanelUI2DElement.btn_hide, element =>
            {
                // Closes this panel by its type through the GUI service.
                this.guiService.DisablePanel<InvitePanel2DUIController>();
            });
            this.UIView.SetButtonHandler(InvitePanelUI2DElement.btn_invite_via_email, a =>
            {
                this.popupService.DisplayInformationPoup(new LocalizedMessage(Localization.LocalizedString.LBL_NOT_IMPLEMENTED_YET));
            });
            this.UIView.SetButtonHandler(InvitePanelUI2DElement.btn_invite_via_fb, a =>
            {
                this.facebookService.ShowPlayerInviteDialog();
            });
            this.UIView.SetButtonHandler(InvitePanelUI2DElement.btn_invite_via_kongregate, a =>
            {
                this.browserService.InviteKongregateFriends();
            });
            this.UIView.SetButtonHandler(InvitePanelUI2DElement.btn_invite_via_message, a =>
            {
                this.popupService.DisplayInformationPoup(new LocalizedMessage(Localization.LocalizedString.LBL_NOT_IMPLEMENTED_YET));
            });
            UpdateInvitePanelUI();
        }


        /// <summary>
        /// Reads the current profile's user id and the player's referral count each time the panel
        /// is enabled, so the labels refresh whenever it is reopened.
        /// </summary>
        private void UpdateInvitePanelUI()
        {
            PlayerProfile profile = GameContainer.CurrentProfile;
            this.UIView.SetLabel(InvitePanelUI2DElement.lbl_user_id, profile.UserId);
            this.UIView.SetLabel(InvitePanelUI2DElement.lbl_referrals_cnt, GameContainer.Player.ReferralsCount);
        }
    }
}
