/*
 * Handles the game's Facebook side: SDK setup and login, reading invites at load, feed posts, open
 * graph actions, canvas payments, and the server's replies about account linking and fuel gifts.
 * At load, InitializeForFacebook logs in, then OnFbLogin switches to the login screen,
 * FetchInviterUserName reads and deletes pending app requests, and only then is the server
 * connection opened. LoginFacebook uses the FacebookSDKInitialized flag so FB.Init runs on the
 * first call only. Its success path writes FB.AccessToken into GameContainer.GameStateInfo before
 * any caller callback runs. Wall posts go through PostFeed, which hides the GUI while the feed
 * dialog is open and reports successful posts to the server.
 */
using Facebook;
using Mech.Android;
using Mech.Analytics;
using Mech.Config;
using Mech.GameData;
using Mech.Network;
using Mech.Network.Packets;
using Mech.Purchase;
using Mech.SceneControllers;
using Mech.SocialPlatforms;
using Mech.SocialPlatforms.Facebook;
using Mech.SocialPlatforms.Facebook.OpenGraph;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.Util;
using System;
using System.Collections.Generic;
using Toolbox.DependencyInjection;
using Toolbox.Network.Packets;
using ToolboxScripts.UI;
using UnityEngine;

namespace Mech.Facebook {
	public class FacebookService {
		/// <summary>
		/// Base of every feed link; PostFeed appends FBSettings.AppName and the query parameters.
		/// </summary>
		private const string GAME_LOCATION = "https://apps.facebook.com/";

		/// <summary>
		/// Serves both as the invite text sent by ShowPlayerInviteDialog and as the marker
		/// FetchInviterUserName compares against to recognise the game's own invites.
		/// </summary>
		public const string JOIN_ALLY_MSG = "Join my rank of allies!";
		public const string JOIN_ALLY_TITLE = "Play Mech Conquest with me!";

		[Inject] private MechConquestAndroidService androidService;
		[Inject] private BrowserService browserService;
		[Inject] private MechScenesManager mechScenesManager;
		[Inject] private ServerConnectionService serverConnectionService;
		[Inject] private Toolbox.Network.Connection connection;
		[Inject] private MechPopupService popupService;
		[Inject] private Toolbox.UI.MechGuiService guiService;
		[Inject] private GlobalEventDispatcher ged;
		[Inject] private MechAnalyticsService analyticsService;

		/// <summary>
		/// Becomes true at the start of the first LoginFacebook call and is never reset.
		/// </summary>
		private bool FacebookSDKInitialized = false;

		public FacebookService() {
		}

		[PacketListener]
		private void On_SM_FACEBOOK_CONNECTION_RESPONSE(SM_FACEBOOK_CONNECTION_RESPONSE packet) {
			if(packet.success) {
				GameContainer.Player.FacebookUserInfo = new FacebookUserInfo(packet.facebookUserId);
			}
			else {
				popupService.DisplayErrorPopupController("Error while connecting to Facebook: " + packet.errorMsg);
			}
			ged.FbConnectResult(packet.success);
		}
		
		
		[PacketListener]
		private void OnFriendGameFuel(SM_FACEBOOK_FRIEND_GAVE_FUEL packet) {
			popupService.DisplayInformationPoup(new LocalizedMessage(LocalizedString.LBL_FRIEND_GAVE_FUEL, GameContainer.ClientConfig.Get<int>(ClientConfigKey.FB_FUEL_GIFT_AMOUNT)));
		}


		/// <summary>
		/// Read from the current Facebook config on every access rather than cached.
		/// </summary>
		private string STATIC_CONTENT_LOCATION {
			get { return GameContainer.Config.CurrentFbConfig.StaticContentLocation; }
		}

		private string OPEN_GRAPH_OBJECTS_LOCATION {
			get { return GameContainer.Config.CurrentFbConfig.OpenGraphObjectsLocation; }
		}

		private string GAME_TITLE {
			get { return GameContainer.Config.CurrentFbConfig.GameTitle;  }
		}
		
		//called when we service first starts, i.e. when the game loads up
		public void InitializeForFacebook(FacebookUrlParams fbParams) {
			// Login starts first, and the clicked-post report is attached to OnConnectedToServer,
			// so it is sent only once the OnFbLogin chain has opened the server connection.
			Debug.Log("Initializing Facebok SDK");
			//try to log us in immediatly at load-up
			LoginFacebook(() => OnFbLogin(fbParams));
			// feed_id appears only on links PostFeed built with trackPostId set; among the wall
			// posts here only the fuel request sets it.
			if(!string.IsNullOrEmpty(fbParams.FeedId)) {
				//because this is load-up, we have to get facebook ready, before sending the packet..
				ged.OnConnectedToServer +=  () => connection.SendPacket(new CM_REPORT_CLICKED_FACEBOOK_POST {
					postId = fbParams.FeedId
				});
			}
		}

		/// <summary>
		/// Runs only after a successful login. Connect is called last, inside the inviter callback,
		/// so InviterUserName is already stored when the connection starts.
		/// </summary>
		private void OnFbLogin(FacebookUrlParams fbParams) {
			mechScenesManager.SwitchToLoginScreen(() => {
				// Other build types keep whatever NetworkPlatform they were configured with.
				if(GameContainer.Config.BuildType == BuildType.PROD) {
					GameContainer.Config.NetworkPlatform = NetworkPlatform.FACEBOOK;
				}
				FetchInviterUserName(fbParams, (inviterUserName) => {
					if(!String.IsNullOrEmpty(inviterUserName)) {
						GameContainer.GameStateInfo.InviterUserName = inviterUserName;
					}
					
					serverConnectionService.Connect();
				});
			});
		}

		/// <summary>
		/// Only the first request id is inspected, but every id is deleted afterwards. The callback
		/// gets an empty string when there are no requests or the request isn't the game's invite;
		/// with requests it runs later from the API response, without them it runs at once.
		/// </summary>
		private void FetchInviterUserName(FacebookUrlParams fbParams, Action<string> callback) {
			List<long> requestIds = fbParams.RequestIds;
			
			string inviterUserName = String.Empty;

			if(requestIds.Count >=1) {
				long requestId = requestIds[0];
				FB.API(requestId.ToString(), HttpMethod.GET, response => {
					
					Dictionary<string, object> data = global::Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;
					object val = String.Empty;
					//check if its our invite
					if(data != null && data.TryGetValue("message", out val) && (val as string) == JOIN_ALLY_MSG) {
						inviterUserName = data["data"] as string;
					}
					// Deletion happens whether or not the request matched, before the callback
					// continues the connection.
					ClearRequests(requestIds);
					
					callback(inviterUserName);
				});
			}
			else {
				callback(inviterUserName);
			}
			
		}

		/// <summary>
		/// reopenLogin is true so a player who isn't logged in gets the login dialog. The token is
		/// stored in the success callback before onLogIn runs, so the packet carries the one just
		/// obtained, except on NetworkPlatform.KONGREGATE where the existing AuthToken is kept.
		/// </summary>
		public void ConnectWithFacebook() {
			LoginFacebook(() => connection.SendPacket(new CM_CONNECT_TO_FACEBOOK {
				authenticationToken = GameContainer.GameStateInfo.AuthToken
			}), null, true);
		}
		
		public void LoginFacebook(Action onLogIn = null, Action onFailure = null, bool reopenLogin = false) {
			Action onSuccessCallback = () => {
				// On that platform the stored AuthToken is left as it is.
				if(GameContainer.Config.NetworkPlatform != NetworkPlatform.KONGREGATE) {
					GameContainer.GameStateInfo.AuthToken = FB.AccessToken;
				}
				
				if(onLogIn != null) {
					onLogIn();
				}
			};
			
			// The failure event fires before the caller's handler, and it fires even when no
			// handler was passed.
			Action onFailureCallback = () => {
				ged.FbConnectResult(false);
				
				if(onFailure != null) {
					onFailure();
				}
			};
			
			Action openLogin = () => {
				// Asks for email and publish_actions; any error shows a popup and takes the
				// failure path.
				FB.Login("email,publish_actions", result => {
					if(result.Error == null) {
						onSuccessCallback();
					} else {
						popupService.DisplayErrorPopupController("Couldn't login to facebook: " + result.Error);
						onFailureCallback();
					}
				});
			};
			
			// FB.Init runs once per session; later calls check FB.IsLoggedIn and reopen the login
			// dialog only when the player asked to connect.
			if(FacebookSDKInitialized) {
				//already initialized
				if(FB.IsLoggedIn) {
					onSuccessCallback();
				}
				else if(!reopenLogin) {
					onFailureCallback();
				}
				else {
					openLogin();
				}
				
			}
			else {
				// Set before FB.Init completes, so a second call during init takes the initialized
				// branch.
				FacebookSDKInitialized = true;
				// On this first call a player who isn't logged in always gets the login dialog,
				// whatever reopenLogin says.
				FB.Init(() => {
					if(FB.IsLoggedIn) {
						onSuccessCallback();
					}
					else {
					  openLogin();
					}
				});
				
			}
		}

		/// <summary>
		/// The request's data is the sender's UserId, which FetchInviterUserName later reads back;
		/// the filter offers only friends who don't use the app.
		/// </summary>
		public void ShowPlayerInviteDialog() {
			string userId = GameContainer.CurrentProfile.UserId;

			FB.AppRequest(
				message: JOIN_ALLY_MSG,
				filters: "['app_non_users']",
				data: userId,
				title: JOIN_ALLY_TITLE);
		}
		
		
		/// <summary>
		/// Does nothing unless logged in. For CreateConquerPlanet with template 7 it posts to
		/// /me/&lt;app name&gt;:Conquer with a single field planet set to the objects location
		/// followed by conquer_planet_7.html. The outcome is only logged.
		/// </summary>
		public void PublishOpenGraphAction(FbOpenGraphAction openGraphAction) {
			if(FB.IsLoggedIn) {
				Debug.Log("publishing OG " + openGraphAction);
				var openGraphObjectDict = new Dictionary<string, string>();
				openGraphObjectDict[openGraphAction.ObjectType.ToString()] = OPEN_GRAPH_OBJECTS_LOCATION + openGraphAction.ObjectType.ObjectURL(openGraphAction.Param);
				var openGraphObject = openGraphObjectDict;
				FB.API(string.Format("/me/{0}:{1}", FBSettings.AppName, openGraphAction.ActionType.ToString()), HttpMethod.POST, response => {
					if (response.Error == null) {
						Debug.Log("Published OG " + openGraphAction + " RESPONSE: " + response.Text);
					} else {
						Debug.Log("Error while publishing OG " + openGraphAction + " error: " + response.Error);
					}
				}, openGraphObject);
			}
		}
		
		public void PurchaseItem(MobileProductId productIdStr) {
			// The product id's enum name, lowercased, names the purchase page purchase/<name>.html
			// under the open-graph objects location.
			string productKey = productIdStr.ToString().ToLower();
			
			FacebookDelegate onPamentFinished =  result => {
				// Only a successful payment is logged to analytics; errors produce no message.
				if(result.Error == null) {
					analyticsService.LogPurchaseStageInfo(MobileStoreTransactionState.COMPLETED);
				}
			};
			FB.Canvas.Pay(OPEN_GRAPH_OBJECTS_LOCATION + "purchase/"+productKey+".html", "purchaseitem", callback: onPamentFinished);
		}
		
		#region Wallposts
		
		/// <summary>
		/// Each wall post method returns silently when not logged in; the pilot image uses the
		/// lowercased template name.
		/// </summary>
		public void WallPost_PilotAcquired(PilotTemplate pilotTemplate) {
			if(FB.IsLoggedIn) {
				PostFeed(FacebookPostType.WALL_POST_PILOT_ACQUIRED,
				         				"New Pilot!",
				         				string.Format("img/wallpost/pilot_{0}.png", pilotTemplate.Name.ToLower()),
				         				String.Format("Recruited <b>{0}</b> in Mech Conquest!", pilotTemplate.LocalizedName.ToLocalizedString().Localize()));
			}
		}
		
		/// <summary>
		/// The part image uses the template Name without changing its case.
		/// </summary>
		public void WallPost_PartAcquired(MechPartTemplate partTemplate) {
			if(FB.IsLoggedIn) {
				PostFeed(FacebookPostType.WALL_POST_PART_ACQUIRED,
				         "New Part!",
				         string.Format("img/wallpost/{0}.png", partTemplate.Name),
				         String.Format("Acquired <b>{0}</b> in Mech Conquest!", partTemplate.LocalizedName.ToLocalizedString().Localize()));
			}
		}
		
		public void WallPost_GalaxyConquered() {
			if(FB.IsLoggedIn) {
				PostFeed(FacebookPostType.WALL_POST_GALAXY_CONQUERED,
				         "Galaxy Conquered!",
				         "img/wallpost/galaxy_conquered.png",
				         String.Format("<b>{0}</b> conquered the enemy's base and emerged victorious in the Galactic war.", GameContainer.Player.PlayerName));
			}
		}
		
		/// <summary>
		/// The planet image is chosen by the template's EnvironmentId.
		/// </summary>
		public void WallPost_PlanetConquered(PlanetTemplate planetTemplate) {
			if(FB.IsLoggedIn) {
				PostFeed(FacebookPostType.WALL_POST_PLANET_CONQUERED,
				         "Planet Conquered!",
				         string.Format("img/wallpost/planet_conquered_env_{0}.png", planetTemplate.EnvironmentId),
				         String.Format("<b>{0}</b> conquered a planet in the Galactic war.", GameContainer.Player.PlayerName));
			}
		}
		
		public void WallPost_ShipUpgraded(int shipLvl) {
			if(FB.IsLoggedIn) {
				PostFeed(FacebookPostType.WALL_POST_SHIP_UPGRADED,
				         "Leveled Up!",
				         "img/wallpost/ship_upgrade.png",
				         String.Format("<b>{0}</b>  just upgraded the ship to another level. (level {1})", GameContainer.Player.PlayerName, shipLvl));
			}
		}
		
		public void WallPost_BattleVictory() {
			if(FB.IsLoggedIn) {
				PostFeed(FacebookPostType.WALL_POST_BATTLE_VICTORY,
				         "Battle Victory!",
				         "img/wallpost/battle_victory.png",
				         String.Format("<b>{0}</b> destroyed his opponent in Mech Conquest!", GameContainer.Player.PlayerName));
			}
		}
		
		/// <summary>
		/// The only wall post that tracks its id. With a gift amount of 5 and 24 expiry hours it
		/// shows the action Give 5 Fuel and the property Expires After set to 24 hours.
		/// </summary>
		public void WallPost_FuelRequest() {
			if(FB.IsLoggedIn) {
				PostFeed(FacebookPostType.WALL_POST_FUEL_REQUEST,
				                "Fuel Request!",
				                "img/wallpost/no_fuel.png",
				                "Your friend has ran out of fuel and is in the middle of a battle!  Join Mech Conquest and he will be rewarded with fuel to continue the fight!",
				                true,
				                action: String.Format("Give {0} Fuel", GetFuelGiftAmount()),
				                properties: new Dictionary<string, string[]>(){{"Expires After", new string[]{GetFuelGiftExpirationHours()+" hours"}}}
				                );
			}
		}
		
		/// <summary>
		/// Builds base + app name + ?feed_type=&lt;postType&gt;, and with trackPostId adds
		/// &amp;feed_id=&lt;UserId&gt;_&lt;ticks&gt;. These are the keys FacebookUrlParams reads
		/// back when the game is opened from the post.
		/// </summary>
		public void PostFeed(FacebookPostType postType, string name, string img, string description, bool trackPostId = false,
		                     string action = null,
		                     Dictionary<string, string[]> properties = null) {
			string postUrl = GAME_LOCATION + FBSettings.AppName;
			string fbFeedId = String.Empty;
			postUrl = string.Format("{0}?feed_type={1}", postUrl, postType);
			if(trackPostId) {
				fbFeedId = GeneratePostId();
				postUrl = string.Format("{0}&{1}={2}", postUrl, FacebookUrlParams.PARAM_FEED_ID, fbFeedId);
			}
			Debug.Log("Posting feed " + postType + " " + postUrl);

			//hide unity screen
			EnableUI(false);
			string linkUri = postUrl; //same as the deeplink
			
			FB.Feed(
				toId: string.Empty,
				link: postUrl,
				linkName: name,
				linkCaption: GAME_TITLE,
				linkDescription: description,
				picture: STATIC_CONTENT_LOCATION + img,
				mediaSource: string.Empty,
				actionName: action,
				actionLink: linkUri,
				reference: string.Empty,
				properties: properties,
				callback: response => {
					
					EnableUI(true);
					if(response.Error == null) {
						Debug.Log("Posted wall post: " + response.Text);
						var dict = global::Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;
						// A post is reported only if the response carries an id; untracked posts
						// report an empty postId.
						if(dict != null && dict.ContainsKey("id")) {
							ReportWallPost(postType, fbFeedId);
						}
					}
					else {
						Debug.Log("Error while posting wallpost: " + response.Error);
					}
				});
			
		}
		
		/// <summary>
		/// Unique per user down to DateTime ticks: user 42 gets 42_ followed by the current tick
		/// count.
		/// </summary>
		private string GeneratePostId() {
			return GameContainer.CurrentProfile.UserId + "_" + DateTime.Now.Ticks;
		}
		
		/// <summary>
		/// Also sends the currently selected ship's id with the post type.
		/// </summary>
		private void ReportWallPost(FacebookPostType postType, string postId) {
			connection.SendPacket(new CM_REPORT_FACEBOOK_POST {
				postType = postType,
				postId = postId,
				selectedShipOid = GameContainer.Player.SelectedShip.ShipUniqueId
			});
		}

		#endregion
		
		private void ClearRequests(List<long> requestIds) {
			foreach(long id in requestIds) {
				// Each delete is sent without a callback, so failures go unnoticed.
				FB.API(id.ToString(), HttpMethod.DELETE);
			}
		}
		
		/// <summary>
		/// false hides the whole GUI while a Facebook dialog covers the game.
		/// </summary>
		private void EnableUI(bool isUnityShown) {
			guiService.SetWholeGuiEnabled(isUnityShown);
		}
		
		private int GetFuelGiftAmount() {
			return GameContainer.ClientConfig.Get<int>(ClientConfigKey.FB_FUEL_GIFT_AMOUNT);
		}
		
		private int GetFuelGiftExpirationHours() {
			return GameContainer.ClientConfig.Get<int>(ClientConfigKey.FB_FUEL_GIFT_EXPIRE_HOURS);
		}
	}
}
