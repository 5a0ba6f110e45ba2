/*
 * Receives string messages from the web player and forwards each one to a game service: the launch
 * URI to FacebookService, login events to GameStateService, and purchase notices to the server.
 * Dependencies are injected lazily; every handler calls Initialize first, which finds the
 * GameObject named Injector and injects once per instance.
 */
using Mech.Network.Packets;
using Mech.Facebook;
using Mech.SocialPlatforms.Facebook;
using Mech.Injection;
using Mech.GameState;
using Toolbox.DependencyInjection;
using UnityEngine;

public class MechConquestBrowserCallbacks : MonoBehaviour {
	[Inject] private GameStateService gss;
	[Inject] private Toolbox.Network.Connection connection;
	[Inject] private FacebookService fbService;

	private bool initialized = false;
	
	private void Initialize() {
		if(!initialized) {
			var injector = GameObject.Find ("Injector").GetComponent<MechInjector> ();
			injector.InjectDependencies(this, lookInParent:false);
			
			initialized = true;
		}
	}
	
	/// <summary>
	/// The URI is parsed here, so a malformed one makes the Uri constructor throw before
	/// FacebookService is reached.
	/// </summary>
	private void InitializeForFacebook(string uri) {
		Initialize();
		fbService.InitializeForFacebook(new FacebookUrlParams(uri));
	}
	
	private void CheckUserLoginInfo(string userInfoString) {
		Initialize();
		gss.CheckUserLoginInfo(userInfoString);
	}
	
	/// <summary>
	/// The message text is not used.
	/// </summary>
	private void OnKongregateGuestUser(string msg) {
		Initialize ();
		gss.OnKongregateGuestUser ();
	}
	
	private void OnKongregateUserLogIn(string userInfo) {
		Initialize ();
		gss.OnKongregateUserLogIn (userInfo);
	}

	private void OnKongregateInviterId(string inviterUserName) {
		Initialize ();
		gss.OnKongregateInviterId (inviterUserName);
	}

	private void OnKongregateAPILoaded(string userInfoString) {
		Initialize();
		gss.OnKongregateAPILoaded(userInfoString);
	}
	
	//called from the webplayer
	private void OnKongregatePurchase(string msg) {
		// msg is not read; the purchase packet is sent as constructed.
		Initialize();
		connection.SendPacket(new CM_KONGREGATE_PURCHASE());
	}
}
