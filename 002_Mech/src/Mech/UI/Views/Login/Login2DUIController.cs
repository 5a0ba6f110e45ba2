/*
 * Drives the login screen as a small state machine over LoginState: each handler sets the state
 * and calls UpdateUI, which shows only the matching group. On enable, an open connection is
 * treated as just connected; otherwise the screen waits for the server and arms a 5 s check that
 * offers to quit if it is still unconnected. Once connected, Facebook and Kongregate sessions
 * authenticate with empty credentials, and other sessions log in automatically with the last
 * profile saved for this server. Auth and account-creation results arrive as GlobalEventDispatcher
 * events, subscribed on enable and removed on disable.
 */
using System;
using System.Collections.Generic;
using Mech.Auth;
using Mech.GameData;
using Mech.Network;
using Toolbox.DependencyInjection;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Toolbox.Network;
using Toolbox.Unity;
using Toolbox.Util;
using ToolboxScripts.UI;
using UnityEngine;

namespace Mech.UI.Views.Login
{
	public class Login2DUIController : ViewController
	{
		private const string PROLOGUE_PATH = "Prologue/Prologue_01";
		/// <summary>
		/// A PlayerPrefs key whose mere presence marks that the prologue has already played on this
		/// device.
		/// </summary>
		private const string HAS_SHOWN_PROLOGUE_PREF = "SHOW_PROLOGUE_PREF";
		private const int TIME_TO_PROMPT_SERVER_UPDATE_MS = 5000;

		[Inject]
		private ServerConnectionService serverConnectionService;
		[Inject]
		private PlayerProfileService playerProfileService;
		[Inject]
		private GlobalEventDispatcher ged;
		[Inject]
		private Connection connection;
		[Inject]
		private TaskManager taskManager;
		[Inject]
		private MechPopupService mechPopupService;

		private PlayerProfile playerProfile;
		private string serverIp;
		/// <summary>
		/// The current screen of the login flow; UpdateUI reads it to pick the visible group.
		/// </summary>
		private LoginState state;

		public override string ViewFilePath { get { return "Login/LoginUI2D"; } }

		protected override void OnEnabled()
		{
			if (connection.Connected)
			{
				OnConnectedToServer();
			}
			else
			{
				state = LoginState.CONNECTING_TO_SERVER;
			}

			// Scheduled on every enable, even when already connected; in that case the handler
			// does nothing.
			taskManager.AddTask(OnServerConnectionTimeout, TIME_TO_PROMPT_SERVER_UPDATE_MS);

			UIView.SetButtonHandler(Login2DUIElement.btn_play, (UIElement a) => { OnPlayClicked(); });
			UIView.SetButtonHandler(Login2DUIElement.btn_new_account, (UIElement a) => { OnNewAccountClicked(); });
			UIView.SetButtonHandler(Login2DUIElement.btn_login, (UIElement a) => { OnLoginClicked(); });
			UIView.SetButtonHandler(Login2DUIElement.btn_create, (UIElement a) => { OnCreateAccountClicked(); });
			UIView.SetButtonHandler(Login2DUIElement.btn_back_from_acc_info, (UIElement a) => { OnBackClicked(); });
			UIView.SetButtonHandler(Login2DUIElement.btn_back_from_new_acc, (UIElement a) => { OnBackClicked(); });

			//Register for events
			ged.OnAuthResponse += OnAuthResponse;
			ged.OnAccountCreatedResponse += OnAccCreatedResponse;
			ged.OnConnectedToServer += OnConnectedToServer;

			//Set defaults
			UIView.SetLabel(Login2DUIElement.input_player_name, GetAutoUserName());

			UpdateUI();

			CheckShowPrologue();
		}

		private void OnServerConnectionTimeout()
		{
			if(!connection.Connected)
			{
				// The popup's callback quits the application.
				mechPopupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.LBL_SERVER_IS_UPDATING), Application.Quit);
			}
		}

		private void CheckShowPrologue()
		{
			if (!PlayerPrefs.HasKey(HAS_SHOWN_PROLOGUE_PREF))
			{
				// The flag is written before the prologue is built, so the prologue plays only
				// once per device.
				PlayerPrefs.SetInt(HAS_SHOWN_PROLOGUE_PREF, 1);

				GameObject prologueGameObject = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(PROLOGUE_PATH, typeof(GameObject)));
				// Parented under the UI camera object and reset to unit scale so that it renders
				// in the 2D UI.
				prologueGameObject.transform.parent = GameObject.Find(DefaultUICameraLocation).transform;
				prologueGameObject.transform.localScale = Vector3.one;

				// Once the prologue object is destroyed, the assets it no longer references are
				// released.
				prologueGameObject.AddComponent<MonoBehaviourWrapper>().OnDestroyedEvent += () => {
					Resources.UnloadUnusedAssets();
				};
			}
		}

		protected override void OnDisabled()
		{
			// Deregister the events
			ged.OnAuthResponse -= OnAuthResponse;
			ged.OnAccountCreatedResponse -= OnAccCreatedResponse;
			// Removes the same three handlers added in OnEnabled, so repeated enables do not stack
			// duplicate subscriptions.
			ged.OnConnectedToServer -= OnConnectedToServer;
		}

		public void UpdateUI()
		{
			UIView.ShowElement(Login2DUIElement.grp_connecting_to_server, state == LoginState.CONNECTING_TO_SERVER);
			UIView.ShowElement(Login2DUIElement.grp_not_logged_in, state == LoginState.NOT_LOGGED_IN);
			UIView.ShowElement(Login2DUIElement.grp_new_account, state == LoginState.ACCOUNT_CREATION);
			UIView.ShowElement(Login2DUIElement.grp_acc_pass_inputs, state == LoginState.ACCOUNT_LOGIN_INFO);
			UIView.ShowElement(Login2DUIElement.grp_logging_in, state == LoginState.LOGGIN_IN);

			UIView.SetLabel (Login2DUIElement.lbl_version, GameContainer.Config.ClientVersionName, GameContainer.Config.ClientVersion);

			// When an inviter name is known, the referral field is prefilled with it.
			if (GameContainer.GameStateInfo.InviterUserName != null)
			{
				UIView.SetLabel(Login2DUIElement.input_reffered_id, GameContainer.GameStateInfo.InviterUserName);
			}

			switch (state)
			{
				case LoginState.CONNECTING_TO_SERVER:
					break;
				case LoginState.NOT_LOGGED_IN:
					break;
				case LoginState.LOGGIN_IN:
					// UserId is null when no stored or typed profile filled the struct, and the
					// placeholder text is shown instead.
					UIView.SetLabel(Login2DUIElement.lbl_acc_name, LocalizedString.LOGIN_LOGGIN_IN, playerProfile.UserId ?? "your new account...");
					break;
			}
		}

		private void ClearErrorMessage()
		{
			DisplayErrorMessage(string.Empty);
		}

		private void DisplayErrorMessage(string msg)
		{
			UIView.SetLabel(Login2DUIElement.lbl_error_msg, msg);
		}

		private void DisplayErrorMessage(LocalizedString msg)
		{
			UIView.SetLabel(Login2DUIElement.lbl_error_msg, msg);
		}

		// BEGIN EVENTS
		private void OnPlayClicked()
		{
			ClearErrorMessage();
			state = LoginState.ACCOUNT_LOGIN_INFO;
			UpdateUI();
		}

		private void OnNewAccountClicked()
		{
			ClearErrorMessage();
			state = LoginState.ACCOUNT_CREATION;
			UpdateUI();
		}

		private void OnBackClicked()
		{
			ClearErrorMessage();
			state = LoginState.NOT_LOGGED_IN;
			UpdateUI();
		}

		private void OnLoginClicked()
		{
			ClearErrorMessage();

			string accId = UIView.GetLabel(Login2DUIElement.input_acc_id);
			string password = UIView.GetLabel(Login2DUIElement.input_password);

			// The profile is built before validation so that, if auth later succeeds,
			// StoreLastProfile saves exactly these credentials with the current server IP.
			playerProfile = new PlayerProfile(accId, password, serverIp);

			if (ValidLoginInfo(accId, password))
			{
				// The state switches before the request is sent, and the UpdateUI call below then
				// shows the logging-in group.
				state = LoginState.LOGGIN_IN;
				LogIn(accId, password);
			}

			UpdateUI();
		}

		private void OnCreateAccountClicked()
		{
			ClearErrorMessage();

			string username = UIView.GetLabel(Login2DUIElement.input_player_name);
			string reffererId = UIView.GetLabel(Login2DUIElement.input_reffered_id);

			if(ValidNewAccountInfo(username, reffererId))
			{
				state = LoginState.LOGGIN_IN;
				CreateAccount(username, reffererId);
			}

			UpdateUI();
		}

		// Called when the connection to the server is established
		private void OnConnectedToServer()
		{
			// The server IP keys the saved profiles, so both LoadLastProfile and any newly built
			// profile depend on it.
			serverIp = serverConnectionService.GetRemoteIP().ToString();

			// NOT_LOGGED_IN is the fallback when no automatic login is sent.
			state = LoginState.NOT_LOGGED_IN;
			if (GameContainer.GameStateInfo.AuthenticationMethod == AuthenticationMethod.FACEBOOK || GameContainer.GameStateInfo.AuthenticationMethod == AuthenticationMethod.KONGREGATE)
			{
				// Facebook and Kongregate sessions send an empty account id and password.
				LogIn(string.Empty, string.Empty);
				state = LoginState.LOGGIN_IN;
			}
			else 
			{
				playerProfile = LoadLastProfile();
				// PlayerProfile is a struct: when no profile matches this server, FindLast returns an
				// empty one, whose UserId is null.
				if (playerProfile.UserId != null)
				{
					LogIn(playerProfile.UserId, playerProfile.Password);
					state = LoginState.LOGGIN_IN;
				}
			}
			UpdateUI();
		}

		private void OnAuthResponse(AuthResponse result)
		{
			// An unknown account sends the player to account creation; any other failure shows the
			// raw result and returns to the credentials form.
			if (result == AuthResponse.ACCOUNT_DOESNT_EXIST)
			{
				state = LoginState.ACCOUNT_CREATION;
				UpdateUI();
			}
			else if (result != AuthResponse.SUCCESS)
			{
				DisplayErrorMessage("Auth failed: " + result);
				state = LoginState.ACCOUNT_LOGIN_INFO;
				UpdateUI();
			}
			else if(result == AuthResponse.SUCCESS)
			{
				// Save profile
				StoreLastProfile();
			}
		}

		private void OnAccCreatedResponse(AccountCreationResult result)
		{
			// Success changes nothing here and leaves the logging-in screen up.
			if (result != AccountCreationResult.SUCCESS)
			{
				// Failure codes not listed below show no message, because the click handler
				// already cleared it, but they still return to the creation form.
				switch (result)
				{
					case AccountCreationResult.REF_NOT_EXIST:
						DisplayErrorMessage(LocalizedString.ACCCREATE_REFNOTEXIST);
						break;
					case AccountCreationResult.ERROR:
						DisplayErrorMessage(LocalizedString.ACCCREATE_ERROR);
						break;
					case AccountCreationResult.NOT_HANDLED_AUTH_METHOD:
						DisplayErrorMessage(LocalizedString.ACCREATE_NOTHANDLEDAUTHMETHOD);
						break;
					case AccountCreationResult.FACEBOOK_AUTH_ERROR:
						DisplayErrorMessage(LocalizedString.AUTHRESULT_FBAUTHERROR);
						break;
					case AccountCreationResult.KONGREGATE_AUTH_ERROR:
						DisplayErrorMessage(LocalizedString.AUTHRESULT_KONGAUTHERROR);
						break;
				}

				state = LoginState.ACCOUNT_CREATION;
				UpdateUI();
			}
		}

		// END EVENTS

		// Try and get the autofill account name
		private string GetAutoUserName()
		{
			string autoName = string.Empty;
			// Only the Kongregate platform prefills the player name; on other platforms the field
			// starts empty.
			if( GameContainer.Config.NetworkPlatform == NetworkPlatform.KONGREGATE)
			{
				autoName = GameContainer.GameStateInfo.KongregateUserName;
			}
			return autoName;
		}

		private PlayerProfile LoadLastProfile()
		{
			// Matches on server IP only; when several profiles match, the one added last wins.
			return playerProfileService.Profiles.FindLast (pp => pp.ServerIp.Equals (serverIp));
		}

		private void StoreLastProfile()
		{
			// Sets the profile as current, then replaces the whole stored list with this one
			// entry, so only the last successful login is kept.
			GameContainer.CurrentProfile = playerProfile;
			// Store last profile
			List<PlayerProfile> profiles = new List<PlayerProfile>();
			profiles.Add(playerProfile);
			playerProfileService.Profiles = profiles;
		}

		private bool ValidNewAccountInfo(string username, string reffererId)
		{
			// Only the player name is required; the referrer id may be empty.
			if (string.IsNullOrEmpty(username))
			{
				DisplayErrorMessage("Sorry, Player Name can't be empty");
				return false;
			}

			return true;
		}

		private bool ValidLoginInfo(string accId, string password)
		{
			return true;
		}

		private void LogIn(string accId, string password)
		{
			// The result comes back through OnAuthResponse.
			serverConnectionService.SendAuth(accId, password);
		}

		private void CreateAccount(string playerName, string referrerId)
		{
			// The outcome comes back through OnAccCreatedResponse.
			serverConnectionService.SendAccCreation(playerName, referrerId);
		}
	}
}
