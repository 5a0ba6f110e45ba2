/*
 * Drives a developer login screen that lists locally saved profiles for the server currently
 * targeted and logs in with one of them or requests a new account. On enable it wires the Start
 * and Clear buttons and shows a connecting status. It then fills the user popup from profiles
 * whose server IP matches the remote IP, starts a repeating connection poll and subscribes to
 * connect, auth and account-creation events. Start sends either an account-creation or an auth
 * request; the response handlers re-enable Start on failure, and a successful account creation
 * reloads the list and selects the current profile's UserId. OnDisabled removes the three event
 * subscriptions added in OnEnabled.
 */
using System;
using System.Collections.Generic;
using Mech.GameData;
using Mech.Network;
using Mech.UI.Localization;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.UI;
using Toolbox.Util;
using UnityEngine;

public class DevLoginViewController : ViewController {
	private const string LOGIN_VIEW_FILE_PATH = "LoginView";

	[Toolbox.DependencyInjection.Inject]
    private Mech.Network.ServerConnectionService serverConnectionService;
    [Toolbox.DependencyInjection.Inject]
    private Mech.GameData.PlayerProfileService playerProfileService;
	[Toolbox.DependencyInjection.Inject]
	private Toolbox.Util.TaskManager taskManager;
	[Inject]
	private Toolbox.Network.Connection connection;
	[Inject]
	private Mech.GlobalEventDispatcher ged;

	/// <summary>
	/// Keyed by UserId and holding only profiles saved for the current remote IP; LoadProfiles
	/// rebuilds it and OnClearClicked empties it.
	/// </summary>
	private Dictionary<string, PlayerProfile> playerProfiles = new Dictionary<string, PlayerProfile>();
	private PlayerProfile currentPlayerProfile;
	/// <summary>
	/// Starts true, so the first poll that finds the connection down counts as a change and
	/// disables the controls; afterwards it records the last state the poll acted on.
	/// </summary>
	private bool connected = true;

	public override string ViewFilePath {
		get {
			return LOGIN_VIEW_FILE_PATH;
		}
	}

	protected override void OnEnabled() {
		UIView.SetButtonHandler( Mech.UI.Views.LoginViewElement.Start, OnStartClicked)
			  .SetButtonHandler( Mech.UI.Views.LoginViewElement.Clear, OnClearClicked)
			  .SetLabel( Mech.UI.Views.LoginViewElement.ServerStatus, LocalizedString.CONNECTING_TO_IP_0, serverConnectionService.GetRemoteIP());

		LoadProfiles();
		UpdateProfileListUI();

		taskManager.AddRepetableTask(ServerStatusUpdateUITask, 1000, false);

		ged.OnConnectedToServer += OnConnectedToServer;
		ged.OnAuthResponse += OnAuthResponse;
		ged.OnAccountCreatedResponse += OnAccCreatedResponse;
	}

	protected override void OnDisabled() {
		ged.OnConnectedToServer -= OnConnectedToServer;
		ged.OnAuthResponse -= OnAuthResponse;
		ged.OnAccountCreatedResponse -= OnAccCreatedResponse;
	}

	/// <summary>
	/// Acts only when the live connection state differs from the last one seen, and only the switch
	/// to disconnected changes the UI here; OnConnectedToServer re-enables the controls when a
	/// connection is made. The task returns IsEnabled on every run.
	/// </summary>
	private bool ServerStatusUpdateUITask() {
		if (IsEnabled && connected != connection.Connected) {
			connected = connection.Connected;
			if (!connection.Connected) {
				UIView.SetLabel( Mech.UI.Views.LoginViewElement.ServerStatus, LocalizedString.NOT_CONNECTED_TO_IP_0, serverConnectionService.GetRemoteIP())
					  .SetButtonEnabled( Mech.UI.Views.LoginViewElement.UserList, false)
					  .SetButtonEnabled( Mech.UI.Views.LoginViewElement.Clear, false)
					  .SetButtonEnabled( Mech.UI.Views.LoginViewElement.Start, false);
			}
		}
		return IsEnabled;
	}

	/// <summary>
	/// Each profile's ServerIp string is compared with the remote IP's ToString(), so profiles
	/// saved for another server are left out; Dictionary.Add throws if two matching profiles share
	/// a UserId.
	/// </summary>
	private void LoadProfiles() {
		playerProfiles.Clear();
		string remoteIp = serverConnectionService.GetRemoteIP().ToString();
		foreach (PlayerProfile playerLocalData in playerProfileService.Profiles) {
		    if (playerLocalData.ServerIp.Equals(remoteIp)) {
		        playerProfiles.Add(playerLocalData.UserId, playerLocalData);
		    }
		}
	}

	/// <summary>
	/// The popup text is either the localized create-new entry, which yields a blank profile for
	/// the current server with empty UserId and password, or a UserId looked up in playerProfiles;
	/// if the lookup fails an error is logged and TryGetValue leaves profile null. Whatever results
	/// is also assigned to GameContainer.CurrentProfile.
	/// </summary>
	private PlayerProfile GetSelectedProfile() {
		string playerName = UIView.GetSelectedItem( Mech.UI.Views.LoginViewElement.UserList).ToString();
		PlayerProfile profile;
		if (playerName == LocalizedString.CREATE_NEW_PROFILE.Localize()) {
		    profile = new PlayerProfile(string.Empty, string.Empty, serverConnectionService.GetRemoteIP().ToString());
		} else if (!playerProfiles.TryGetValue(playerName, out profile)) {
		    Debug.LogError("Selected player profile (" + playerName + ") not valid.");
		}
        GameContainer.CurrentProfile = profile;
		return profile;

	}

	/// <summary>
	/// UserIds come first and the create-new entry last, so the popup offers account creation even
	/// when no profiles exist.
	/// </summary>
	private List<string> GetPopupEntries() {
		return new List<string>(playerProfiles.Keys) {
			LocalizedString.CREATE_NEW_PROFILE.Localize()
		};
	}

	/// <summary>
	/// Start is disabled at once so repeated clicks send no duplicate requests; a failed auth or
	/// account-creation response, or OnConnectedToServer, enables it again. An empty UserId marks
	/// the blank create-new profile.
	/// </summary>
	private void OnStartClicked(UIElement uiElement) {
		UIView.SetButtonEnabled( Mech.UI.Views.LoginViewElement.Start, false);

		PlayerProfile profile = GetSelectedProfile();
		if (profile.UserId.Length == 0) {
			UIView.SetLabel( Mech.UI.Views.LoginViewElement.ServerStatus, LocalizedString.CREATING_NEW_ACCOUNT);
            // Account creation sends a fixed name and an empty second argument, not data from the
            // selected profile.
            serverConnectionService.SendAccCreation("Lazy Dev", string.Empty);
		} else {
			UIView.SetLabel( Mech.UI.Views.LoginViewElement.ServerStatus, LocalizedString.AUTHENTICATING);
			serverConnectionService.SendAuth(profile.UserId, profile.Password);
		}
	}

	/// <summary>
	/// Removes from playerProfileService only the profiles for the current server; profiles for
	/// other servers stay. The loop only reads the dictionary, which is cleared after it finishes,
	/// so the enumeration is not disturbed.
	/// </summary>
	private void OnClearClicked(UIElement arg1) {
		foreach (string playerUserName in playerProfiles.Keys) {
			playerProfileService.RemoveProfile(playerProfiles[playerUserName]);
		}
		playerProfiles.Clear();
		UpdateProfileListUI();
	}

	/// <summary>
	/// With no profiles left, the create-new entry is selected explicitly so the popup still has a
	/// selection for GetSelectedProfile.
	/// </summary>
	private void UpdateProfileListUI() {
		UIView.SetPopupItems<string>( Mech.UI.Views.LoginViewElement.UserList, GetPopupEntries());
		if (playerProfiles.Count == 0) {
			UIView.SetSelectedItem( Mech.UI.Views.LoginViewElement.UserList, LocalizedString.CREATE_NEW_PROFILE.Localize());
		}
	}

	/// <summary>
	/// Re-enables the same three controls that ServerStatusUpdateUITask disables on disconnect.
	/// </summary>
	private void OnConnectedToServer() {
		UIView.SetLabel( Mech.UI.Views.LoginViewElement.ServerStatus, LocalizedString.SERVER_CONNECTED_TO_IP_0, serverConnectionService.GetRemoteIP())
			  .SetButtonEnabled( Mech.UI.Views.LoginViewElement.Start, true)
			  .SetButtonEnabled( Mech.UI.Views.LoginViewElement.UserList, true)
			  .SetButtonEnabled( Mech.UI.Views.LoginViewElement.Clear, true);
	}

	private void OnAuthResponse(AuthResponse result) {
		if (result != AuthResponse.SUCCESS) {
			UIView.SetButtonEnabled( Mech.UI.Views.LoginViewElement.Start, true)
				  .SetLabel( Mech.UI.Views.LoginViewElement.ServerStatus, LocalizedString.AUTH_FAILED_0, result.ToString());
		}
	}

	/// <summary>
	/// On success the profiles are reloaded from playerProfileService, and the popup selects the
	/// UserId of GameContainer.CurrentProfile, which GetSelectedProfile also assigns. A successful
	/// result changes nothing here.
	/// </summary>
	private void OnAccCreatedResponse(AccountCreationResult result) {
		if (result != AccountCreationResult.SUCCESS) {
			UIView.SetButtonEnabled( Mech.UI.Views.LoginViewElement.Start, true)
				  .SetLabel( Mech.UI.Views.LoginViewElement.ServerStatus, LocalizedString.ACCOUNT_CREATION_FAILED_0, result.ToString());
		} else {
			LoadProfiles();
			UIView.SetPopupItems<string>( Mech.UI.Views.LoginViewElement.UserList, GetPopupEntries()).
				SetSelectedItem( Mech.UI.Views.LoginViewElement.UserList, GameContainer.CurrentProfile.UserId);
		}
	}
}
