/*
 * Runs the settings panel: account id and password labels, whether a social account is linked, a
 * sound on/off toggle and logout. The sound flag is stored as an int in PlayerPrefs and applied to
 * both the Unity audio listener and the NGUI sound volume at Initialize and on each toggle. Button
 * handlers and the connect-result subscription are set in OnEnabled, and the subscription is
 * removed in OnDisabled.
 */
using Mech.Config;
using Mech.Facebook;
using Mech.GameData;
using Mech.UI;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using UnityEngine;

namespace Mech.UI.Views.MainMenu.Settings
{
	/// <summary>
	/// Responsible for displaying the UI for Settings panel
	/// </summary>
	public class SettingsPanelUI2DController : ViewController {

		private const string MUSIC_ENABLED_PREF = "MUSIC_ENABLED_PREF";

		[Inject] private PlayerProfileService playerProfileService;
		[Inject] private FacebookService facebookService;
		[Inject] private Connection connection;
		[Inject] private MechPopupService popupService;
		[Inject] private GlobalEventDispatcher ged;

		public override string ViewFilePath { get { return "MainMenu/SettingsPanelUI2D"; } }
		protected override bool Disables3DUICamera
		{
			get { return true; }
		}

		public override void Initialize()
		{
			base.Initialize();
			// Defaults to 1 (sound on) when the key was never saved, and the value is applied
			// here, before the panel is first enabled.
			volumeValue = PlayerPrefs.GetInt(MUSIC_ENABLED_PREF, 1);
			UpdateVolumeValue();
		}

		protected override void OnEnabled()
		{
			base.OnEnabled();
			ged.OnFbConnectResult += OnFbConnectResult;
			this.UIView.SetButtonHandler(SettingsPanelUI2DElement.btn_hide, (element) =>
				{
					mechGame.DisablePanel<SettingsPanelUI2DController>();
				});

			this.UIView.SetButtonHandler(SettingsPanelUI2DElement.btn_connect_with_fb, (a) => 
				{
					OnClick_ConnectWithFacebook();
				});

			this.UIView.SetButtonHandler(SettingsPanelUI2DElement.btn_save_account_info, (a) => 
				{
					OnClick_ChangeAccountSetings();
				});

			this.UIView.SetButtonHandler(SettingsPanelUI2DElement.btn_toggle_sound, ToggleMusicEnabled);


			this.UIView.SetButtonHandler(SettingsPanelUI2DElement.btn_log_out, (a) =>
				{
					// Logout runs only as the accept action of the confirmation popup.
					popupService.DisplayConfirmationPopup(new ToolboxScripts.UI.LocalizedMessage(Localization.LocalizedString.LBL_LOGOUT_CONFIRM), OnClick_LogOut);
				});

			UpdateUI();
			UpdateSoundSettingsUI();
		}

		private void UpdateSoundSettingsUI()
		{
			this.UIView.SetLabel(SettingsPanelUI2DElement.lbl_volume_state, volumeValue == 1 ? global::Localization.GetLocalizedText(Localization.LocalizedString.LBL_ENABLED) : global::Localization.GetLocalizedText(Localization.LocalizedString.LBL_DISABLED));
		}

		private int volumeValue;

		private void ToggleMusicEnabled(UIElement element)
		{
			// Anything other than 1 becomes 1, so after one toggle the value is always 0 or 1.
			volumeValue = volumeValue == 1 ? 0 : 1;
			PlayerPrefs.SetInt(MUSIC_ENABLED_PREF, volumeValue);
			UpdateVolumeValue();
			UpdateSoundSettingsUI();
		}

		private void UpdateVolumeValue()
		{
			// The flag is used directly as the volume: 1 is full volume, 0 is silence.
			AudioListener.volume = volumeValue;
			NGUITools.soundVolume = volumeValue;
		}
		

		protected override void OnDisabled()
		{
			ged.OnFbConnectResult -= OnFbConnectResult;
		}

		private void UpdateUI()
		{
			var account = GameContainer.CurrentProfile;
		    this.UIView.SetLabel(SettingsPanelUI2DElement.input_acc_id, account.UserId != null ? account.UserId : string.Empty);
            this.UIView.SetLabel(SettingsPanelUI2DElement.input_password, account.Password != null ? account.Password : string.Empty);

			long connectedFacebookId = GameContainer.Player.FacebookUserInfo.FacebookAccountId;
			// Only an id above 0 counts as linked; 0 or a negative id shows the not-connected
			// group instead.
			bool connectedWithFacebook = connectedFacebookId > 0;
		    
			this.UIView.ShowElement(SettingsPanelUI2DElement.grp_connected_with_fb, connectedWithFacebook);
			this.UIView.ShowElement(SettingsPanelUI2DElement.grp_not_connected_with_fb, !connectedWithFacebook);
			this.UIView.SetLabel(SettingsPanelUI2DElement.lbl_facebook_id, connectedFacebookId);
		}

		private void OnClick_LogOut()
		{
			// The profile is logged out before the application quits.
			this.playerProfileService.Logout();
			Application.Quit();
		}

		private void OnClick_ChangeAccountSetings()
		{
		}

		private void OnClick_ConnectWithFacebook()
		{
			this.facebookService.ConnectWithFacebook();
		}

		private void OnFbConnectResult(bool result)
		{
			// The result flag is not used; the labels and groups are reread from the current state
			// either way.
			UpdateUI();
		}
	}
}
