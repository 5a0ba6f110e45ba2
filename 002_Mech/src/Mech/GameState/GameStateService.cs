/*
 * Drives client startup. Initialize applies screen and frame-rate settings at once and defers
 * Start until the container has started. Start checks the scene and network reachability, then
 * picks a path from config: remote asset bundles through the patcher GUI, a direct login screen
 * for DEV and PROD builds, or the web player bridge. The web path is a JavaScript round trip in
 * which page scripts call methods on '_GameContainer' by name. Login info returns as an
 * "id|name|token" string, and the inviter id is read from the page URL before connecting.
 * GameStateInfo holds the session values these steps fill in.
 */
using System;
using Mech.Auth;
using Mech.GameData;
using Mech.Network;
using Mech.Network.Packets;
using Mech.SceneControllers;
using Mech.UI;
using Mech.UI.Localization;
using Mech.UI.Popup;
using ToolboxScripts.UI;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.UI;
using Toolbox.Util;
using UnityEngine;
using Screen = UnityEngine.Screen;

namespace Mech.GameState
{
    /// <summary>
    /// Login and session state shared across scenes. The authentication method follows the
    /// configured network platform, and any unlisted platform falls back to SYRINIA_MECH.
    /// </summary>
    public class GameStateInfo
    {
		public GameState CurrentGameState;
		public long KongregateUserId;

		/// <summary>
		/// Starts empty. In the editor it is set from TestFacebookAuthToken, and a Kongregate login
		/// overwrites it only with a non-empty token.
		/// </summary>
		public string AuthToken = string.Empty;
		public string KongregateUserName = string.Empty;
		/// <summary>
		/// Stays null unless OnKongregateInviterId receives a non-empty value.
		/// </summary>
		public string InviterUserName;

		public AuthenticationMethod AuthenticationMethod
		{
			get
			{
				switch (GameContainer.Config.NetworkPlatform)
				{
					case NetworkPlatform.NONE:
						return AuthenticationMethod.SYRINIA_MECH;
					case NetworkPlatform.KONGREGATE:
						return AuthenticationMethod.KONGREGATE;
					case NetworkPlatform.FACEBOOK:
						return AuthenticationMethod.FACEBOOK;
					default:
						return AuthenticationMethod.SYRINIA_MECH;
				}
			}
		}
    }


    public class GameStateService : InitializeDependency
    {
	    /// <summary>
	    /// Submitted with value 1 once a Kongregate user has logged in.
	    /// </summary>
	    private const string STAT_INITIALIZED = "initialized";
	    /// <summary>
	    /// Delay handed to taskManager.AddTask before screen sleep is restored after a successful
	    /// auth response.
	    /// </summary>
	    private const int DELAY_SCREEN_TIMEOUT = 30000;
	    private const int TARGET_FPS = 30;

	    [Inject]
	    private ServerConnectionService serverConnectionService;

	    [Inject]
	    private MechGuiService mechGuiService;

	    [Inject]
	    private MechScenesManager mechScenesManager;

	    [Inject]
	    private MechPopupService popupService;

	    [Inject]
	    private GlobalEventDispatcher ged;

	    [Inject]
	    private TaskManager taskManager;

	    public GameStateService()
	    {
	    }

	    public void Initialize()
		{
		    SetupClientSettings();
		    GameContainer.ExecuteWhenStarted( Start );
	    }

	    private void SetupClientSettings()
	    {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			// The screen stays awake through login. Only AuthResponse.SUCCESS restores the system
			// sleep setting, and only after the delay; any other response leaves NeverSleep in
			// place.
			ged.OnAuthResponse+= (authResponse) =>
							  {
								  taskManager.AddTask(() =>	{
																  if (authResponse == AuthResponse.SUCCESS)
																  {
																	  Screen.sleepTimeout = SleepTimeout.SystemSetting;
																  }
															  },
															  DELAY_SCREEN_TIMEOUT);
			};
		    Application.targetFrameRate = TARGET_FPS;
		    Screen.orientation = ScreenOrientation.LandscapeLeft;
		    Screen.autorotateToLandscapeLeft = true;
		    Screen.autorotateToLandscapeRight = true;
	    }

	    private void Start()
	    {
		    // Any scene other than Startup skips the whole startup flow, including network checks
		    // and connecting.
		    if ( Application.loadedLevelName != "Startup" ) {
				Debug.LogWarning("GameStateService: Skipping Normal Startup due to not in Startup Scene");
			    return;
		    }

		    // With no connection, an error popup is shown and startup stops; nothing here retries.
		    if ( Application.internetReachability == NetworkReachability.NotReachable )
		    {
			    popupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.LBL_NO_CONNECTION),null);
			    return;
		    }

		    Debug.Log( "Initialized Game State Service!" );

		    GameContainer.ExecuteWhenInitialized( InitializeGame );
	    }

	    private void InitializeGame() {

		    // The editor test token is set before any path runs, so every editor startup carries
		    // it unless a Kongregate login replaces it.
		    if (PlatformUtil.IsRunningEditor()) {
				GameContainer.GameStateInfo.AuthToken = GameContainer.Config.TestFacebookAuthToken;
		    }

		    // Branch order matters. A web player build is excluded from the patcher branch. A web
		    // player DEV or PROD build takes the login-screen branch, so InitializeWebPlayerClient
		    // runs only for web player builds that are neither DEV nor PROD.
		    if(GameContainer.Config.ResourceLoadingMethod == ResourceLoadingMethod.ASSETBUNDLES_REMOTE && !PlatformUtil.IsWebplayerPlatform()) {

				// Fixes the platform before connecting, because AuthenticationMethod reads it.
				// GOOGLE_PLAY and APP_STORE are not listed there, so both fall back to
				// SYRINIA_MECH.
				SetupNetworkPlatform();

			    // Connects only once the patcher GUI invokes its callback; the callback argument
			    // is ignored.
			    mechGuiService.EnablePatcherGUI(a =>
													{
														serverConnectionService.Connect();
													});

		    }
		    else if (GameContainer.Config.BuildType == BuildType.DEV || GameContainer.Config.BuildType == BuildType.PROD)
		    {
				//Skip downloading assets from local server
				mechScenesManager.SwitchToLoginScreen(serverConnectionService.Connect);
		    }
		    else if (PlatformUtil.IsWebplayerPlatform())
			{
				InitializeWebPlayerClient();
		    }
		    else
		    {
			    Debug.LogError("Unhandled GameState Startup Type!!!");
		    }
	    }

		private void SetupNetworkPlatform()
	    {
		    // In the editor the configured platform is left as it is.
		    if (!PlatformUtil.IsRunningEditor())
		    {
				if (PlatformUtil.IsAndroidPlatform())
				{
					GameContainer.Config.NetworkPlatform = NetworkPlatform.GOOGLE_PLAY;
				}
				else if (PlatformUtil.IsIosPlatform())
				{
					GameContainer.Config.NetworkPlatform = NetworkPlatform.APP_STORE;
				}
			    else
			    {
				    Debug.Log("Not supported network platform!");
				    GameContainer.Config.NetworkPlatform = NetworkPlatform.NONE;
			    }
		    }
	    }

	    private void InitializeWebPlayerClient() {
		    // If the page has Kongregate support, the API is initialised with
		    // OnKongregateAPILoaded as its callback. Otherwise InitializeForFacebook is sent the
		    // page URL.
		    Application.ExternalEval
			    ( "if(typeof(kongregateUnitySupport) != 'undefined'){" +
			      "kongregateUnitySupport.initAPI('_GameContainer', 'OnKongregateAPILoaded');" +
			      "}else{ u.getUnity().SendMessage('_GameContainer', 'InitializeForFacebook',location.href);};"
			    );
	    }



	    public void OnKongregateAPILoaded( string userInfoString )
	    {
			// Registers a page-side login listener, so a later Kongregate login resends
			// "id|name|token" to CheckUserLoginInfo. The info passed in now is checked straight
			// away.
			const string JS_CALL = "kongregate.services.addEventListener('login',function(event){" +
			"var user_id = kongregate.services.getUserId();" +
				"var username = kongregate.services.getUsername();" +
				"var token = kongregate.services.getGameAuthToken();" +
				"var userInfoString = [user_id,username,token].join('|');" +
				"kongregateUnitySupport.getUnityObject().SendMessage('_GameContainer', 'CheckUserLoginInfo', userInfoString);});";

			Application.ExternalEval(JS_CALL);

			CheckUserLoginInfo(userInfoString);
		}


	    public void CheckUserLoginInfo(string userInfoString)
	    {
		    // Backslashes are escaped before quotes so the string survives inside a single-quoted
		    // JS literal; for example, a'b becomes a\'b. Reversing the order would double the
		    // backslash that the quote escape adds. Null is treated as empty.
		    string escapedUserInfo = (userInfoString ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
		    Application.ExternalEval( "if(kongregate.services.isGuest()){" +
		      "kongregateUnitySupport.getUnityObject().SendMessage('_GameContainer', 'OnKongregateGuestUser','');" +
			      "}else{" +
			        "kongregateUnitySupport.getUnityObject().SendMessage('_GameContainer','OnKongregateUserLogIn','" +escapedUserInfo+ "');}");
	    }

		/// <summary>
		/// Called by the page script when the Kongregate user is a guest; opens the guest login GUI
		/// with no callback.
		/// </summary>
		public void OnKongregateGuestUser()
		{
			mechGuiService.EnableGuestLoginGUI(null);
		}

		public void OnKongregateUserLogIn( string userInfoString )
		{
			Debug.Log("KONGREGATE: "+userInfoString);
			// KEEP THIS THE SAME WITH THE LINE CONTAINED INSIDE THE JS_CALL ABOVE!!! separators and order of operations
		    const char USER_INFO_SEPARATOR = '|';
		    // Expects at least three fields; for example, "123|bob|tok" gives id 123, name "bob"
		    // and token "tok". Fewer fields throw on indexing, a non-numeric id throws in
		    // long.Parse, and fields after the third are ignored.
		    var userInfo = userInfoString.Split(USER_INFO_SEPARATOR);
			long userId = long.Parse(userInfo[0]);
			string userName = userInfo[1];
			string authToken = userInfo[2];
			// Setting KONGREGATE here makes AuthenticationMethod return KONGREGATE for the
			// connection made later.
			GameContainer.Config.NetworkPlatform = NetworkPlatform.KONGREGATE;

			if (!string.IsNullOrEmpty(authToken))
			{

				GameContainer.GameStateInfo.AuthToken = authToken;
			}

			GameContainer.GameStateInfo.KongregateUserName = userName;
			GameContainer.GameStateInfo.KongregateUserId = userId;

			SubmitKongregateStat( STAT_INITIALIZED, 1 );

		    // The inviter lookup runs after the login screen is shown. The page script sends the
		    // raw, undecoded value of the URL's kv_inviter parameter, or an empty string when it
		    // is absent.
		    mechScenesManager.SwitchToLoginScreen(() =>
			{
					const string JS_GET_INVITER = "var url = window.location.href;"
					                            + "var parameters = url.slice(url.indexOf('?') + 1).split('&');"
					                            + "var result = {};"
					                            + "for(var i = 0;  i < parameters.length; i++) {"
					                            + "var parameter = parameters[i].split('=');"
												+ "result[parameter[0]] = parameter[1];}"
					                            + "var inviterId = '';"
					                            + "if(result['kv_inviter']){"
					                            + "inviterId = result['kv_inviter'];"
					                            + "}"
									            + "kongregateUnitySupport.getUnityObject().SendMessage"
									            + "('_GameContainer', 'OnKongregateInviterId', inviterId);";

				Application.ExternalEval(JS_GET_INVITER);
			});
		}

		public void OnKongregateInviterId(string inviterUserName)
		{
			Debug.Log("KONGREGATE INVITER ID: " + inviterUserName);
			if(!string.IsNullOrEmpty(inviterUserName)) {
				GameContainer.GameStateInfo.InviterUserName = inviterUserName;
			}
			// On the Kongregate path the server connection starts here, whether or not an inviter
			// was found.
			serverConnectionService.Connect();
		}

		private void SubmitKongregateStat( string statName, long value )
		{
			// Builds a page call such as kongregate.stats.submit('initialized',1).
			Application.ExternalEval("kongregate.stats.submit('" + statName + "'," + value + ");");
		}

	    [PacketListener]
		private void OnReceivedGameState( SM_GAME_STATE gameStatePacket )
	    {
		    // A packet state equal to the current one does nothing. Any other value switches to
		    // the main menu and records MAIN_MENU rather than the packet's state.
		    if ( GameContainer.GameStateInfo.CurrentGameState != gameStatePacket.gameState ) {

				mechScenesManager.SwitchToMainMenuScene();
				GameContainer.GameStateInfo.CurrentGameState = GameState.MAIN_MENU;
		    }
	    }
	}
}
