/*
 * Runs the galactic war bulletin panel: the message list, the player's own entry, and posting and
 * deleting. On enable it first shows the cached BulletinData. It then asks the server for the full
 * board when nothing is loaded, or only for the change counter once it is; a different counter
 * triggers a full reload. Packet listeners update the shared data, rebuild the list and redraw,
 * and they drop replies that arrive while the panel is disabled. A post puts a local placeholder
 * into PlayerMessage until the server's copy arrives.
 */
using System.Collections.Generic;
using Assets.Scripts.Mech.Model.Galaxy;
using MilaDex.Toolbox.Util;
using Mech.GameData;
using Mech.Model.Galaxy;
using Mech.Model.Galaxy.Bulletin;
using Mech.Model.Helpers;
using Mech.Network.Packets;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using UI.View;

namespace Mech.UI.Views.GalacticWar.Bulletin
{
	public class BulletinViewController : ViewController
	{
		[Inject]
		private Connection connection;
		[Inject]
		private ViewControllerFactory viewControllerFactory;
		[Inject]
		private MechPopupService popupService;

		private UIListBulletinMsgsController msgsList;
		/// <summary>
		/// Lives as long as the controller, so reopening the panel shows the old messages while the
		/// refresh is still in flight.
		/// </summary>
		private BulletinData data = new BulletinData();

		public override string ViewFilePath
		{
			get { return "GalacticWar/BulletinPanelUI2D"; }
		}

		protected override void OnEnabled()
		{
			base.OnEnabled();

			// The list is fetched here, so RebuildMessagesList and CheckDataUpdate need OnEnabled
			// to have run first.
			msgsList = UIView.GetComponent<UIListBulletinMsgsController>(BulletinUI2DElement.Items);
			UIView.SetButtonHandler(BulletinUI2DElement.btn_hide, (a) => { mechGame.DisablePanel<BulletinViewController>(); });
			UIView.SetButtonHandler(BulletinUI2DElement.btn_post_msg, (a) => { OnPostMessageClicked(); });
            UIView.SetButtonHandler(BulletinUI2DElement.btn_delete_msg, (a) => { OnDeleteMessageClicked(); });

		    //Show interface immediately - in case it doesn't open with data yet
            ShowBulletin();
		}

	    public void ShowBulletin()
		{
			// The list is rebuilt from the cache before the request goes out, and the reply
			// rebuilds it again.
			RebuildMessagesList();
			CheckDataUpdate();
			UpdateUI();
		}

		private void UpdateUI()
		{
			UpdateLoadingDataLabel();
            // Before the first load, PlayerMessage is null, so the panel would wrongly show the
            // empty post form; the own-entry panel is skipped until data arrives.
            if (data.DataLoaded)
                UpdateOwnMessagePanel();
			UpdateSpriteIcon();
		}

		private void UpdateSpriteIcon()
		{
			var playerFaction = GalaxyWarDataHelper.GetCurrentPlayerFaction();
			var iconName = playerFaction.GetFactionIcon();

			UIView.SetSprite(BulletinUI2DElement.sprite_faction_icon, iconName, false);
		}

		private void UpdateLoadingDataLabel()
		{
			UIView.ShowElement(BulletinUI2DElement.grp_loading_data, !data.DataLoaded);
			UIView.ShowElement(BulletinUI2DElement.grp_data_loaded, data.DataLoaded);
		}

		private void UpdateOwnMessagePanel()
		{
			bool hasOwnMessage = HasOwnMessage();
			UIView.ShowElement(BulletinUI2DElement.grp_your_entry_present, hasOwnMessage);
			UIView.ShowElement(BulletinUI2DElement.grp_your_entry_not_present, !hasOwnMessage);

			if (hasOwnMessage)
			{
				UpdateCurrentPlayerMessageDetails();
			}
			else
			{
				UpdateMessagePostPanel();
			}
		}

		private void UpdateCurrentPlayerMessageDetails()
		{
			var msg = data.PlayerMessage;
			UIView.SetLabel(BulletinUI2DElement.lbl_current_player_message, msg.msg);
            UIView.SetLabel(BulletinUI2DElement.lbl_current_player_name, msg.playerName);
			UIView.SetLabel(BulletinUI2DElement.lbl_current_player_planet_name, GalaxyWarDataHelper.GetPlanetName(msg.planetId));
			// The player's own rank is not in the message data, so a literal "?" is shown.
			UIView.SetLabel(BulletinUI2DElement.lbl_current_player_position, "?");
			UIView.SetLabel(BulletinUI2DElement.lbl_current_player_post_time, FormatTimeAgo(msg.timeStamp));

            var fbInfo = new global::Mech.Facebook.FacebookUserInfo(msg.playerFacebookId);
		    if (fbInfo.IsConnectedToFacebook)
		    {
		        UIView.SetTexture(BulletinUI2DElement.texture_current_player_avatar, fbInfo.FacebookAvatar(150));
		    }
		}

		private void UpdateMessagePostPanel()
		{
			// The planet choice is limited to planets in conflict, and the ship's current planet
			// is preselected.
			UIView.SetPopupItems(BulletinUI2DElement.popup_planet_name, GetPlanets());
			UIView.SetSelectedItem(BulletinUI2DElement.popup_planet_name, GetSelectedPlanet());
		}

		private void RebuildMessagesList()
		{
			msgsList.RemoveAllItems();
			if (data.Messages != null)
			{
				var newItems = new List<BulletinMsgDynamicController>();
				
				// Positions follow the server's array order starting at 1; the list's rank sort
				// may reorder the rows, but each entry keeps this position.
				var position = 1;
				foreach (var msg in data.Messages)
				{
					var ctl = viewControllerFactory.CreateViewController<BulletinMsgDynamicController>();
					ctl.SetData(msg, position++);
					newItems.Add(ctl);
				}

				msgsList.AddItems(newItems.ToArray());
			}
		}

        private void OnPostMessageClicked()
		{
			string message = UIView.GetLabel(BulletinUI2DElement.input_message);
			var selectedPlanet = UIView.GetSelectedItem(BulletinUI2DElement.popup_planet_name) as Planet;
            PostMessage(message, selectedPlanet);
		}
        
        private void OnDeleteMessageClicked()
		{
            DeleteMessage();
		}

        private bool HasOwnMessage()
        {
            return data.PlayerMessage != null;
        }

        private List<Planet> GetPlanets()
        {
            return GameContainer.Player.GalacticWar.GetPlanetsInConflict();
        }

		private Planet GetSelectedPlanet()
		{
			var planet = GameContainer.Player.SelectedShip.CurrentPlanet;
			// When the ship is not on a planet, the first planet in conflict is used, so that list
			// must not be empty here.
			if (planet == null)
				planet = GetPlanets()[0];
			return planet;
		}

		private void CheckDataUpdate()
		{
			var galaxyWarId = GameContainer.Player.GalacticWar.GalaxyWarId;
			// A war change sets the new id, then resets the rest and clears the rows, so old
			// messages never show under a new war.
			if (galaxyWarId != data.GalaxyWarId)
			{
				data.GalaxyWarId = galaxyWarId;
				data.Reset();
				msgsList.RemoveAllItems();
			}
			// A loaded board only asks for the change counter; the full board is fetched only when
			// the counter differs.
			if (data.DataLoaded)
				SendCheckForUpdatesRequest();
			else
				SendBulletinBoardRequest();
		}

		#region Query Bulletin Messages

		private void SendBulletinBoardRequest()
		{
			connection.SendPacket(new CM_BULLETIN_BOARD());
		}

        [PacketListener]
        private void On_SM_BULLETIN_BOARD(SM_BULLETIN_BOARD packet)
        {
			// A reply that arrives after closing is ignored, so the cached data keeps its previous
			// state until the next open.
			if(!IsEnabled)
				return;
            data.DataLoaded = true;
            data.ChangesCount = packet.changesCount;
            data.MessagesCount = packet.messagesCount;
            // The server marks "no own message" with an empty player name, which is stored as null
            // so HasOwnMessage turns false.
            if (string.Empty.Equals(packet.playerMsg.playerName))
            {
                data.PlayerMessage = null;
            }
            else
            {
                data.PlayerMessage = packet.playerMsg;
            }
            data.Messages = packet.messages;
            RebuildMessagesList();
            UpdateUI();
        }

		#endregion

		#region Query Bulletin Changes

		private void SendCheckForUpdatesRequest()
		{
			connection.SendPacket(new CM_BULLETIN_BOARD_CHANGES());
		}

		[PacketListener]
		private void On_SM_BULLETIN_BOARD_CHANGES(SM_BULLETIN_BOARD_CHANGES packet)
		{
			if(!IsEnabled)
				return;
			// An equal counter means nothing changed and no full reload is sent.
			if (packet.changesCount != data.ChangesCount)
			{
				SendBulletinBoardRequest();
			}
        }

		#endregion

		#region Post Message

        /// <summary>
        /// No redraw happens here; the placeholder appears when the OK response calls UpdateUI.
        /// </summary>
        private void PostMessage(string message, Planet selectedPlanet)
        {
            // Update local placeholder with message - will be updated by next query
            data.PlayerMessage = new BulletinMessagePacket()
            {
                msg = message,
                planetId = selectedPlanet.PlanetId,
                timeStamp = DateUtil.ServerTime.GetServerTime(),
                msgId = 1,
				playerFacebookId = GameContainer.Player.FacebookUserInfo.FacebookAccountId,
                playerName = GameContainer.Player.PlayerName
            };
            // Send post message request
            connection.SendPacket(new CM_BULLETIN_POST()
            {
                planetId = selectedPlanet.PlanetId,
                text = message
            });
        }

        [PacketListener]
        private void On_SM_BULETIN_POST_RESPONSE(SM_BULETIN_POST_RESPONSE packet)
        {
			if(!IsEnabled)
				return;
            // On OK, the placeholder is drawn first; the change check then reloads the board if
            // the counter moved, replacing it with the server's copy.
            if (packet.response == BulletinResponse.OK)
            {
                UpdateUI();
                CheckDataUpdate();
            }
            else
            {
				// On failure, the placeholder is dropped so the post form comes back.
				data.PlayerMessage = null;
				UpdateUI();
				popupService.DisplayErrorPopupController("Error while posting message");
            }
        }

		#endregion

		#region Delete Message

	    /// <summary>
	    /// Sends the msgId of the current PlayerMessage, so an own message must be present.
	    /// </summary>
	    private void DeleteMessage()
	    {
			connection.SendPacket(new CM_BULLETIN_REMOVE_POST()
                {
                    messageId = data.PlayerMessage.msgId
                });
	    }

		[PacketListener]
		private void On_SM_BULLETIN_REMOVE_POST_RESPONSE(SM_BULLETIN_REMOVE_POST_RESPONSE packet)
        {
			if(!IsEnabled)
				return;
			if (packet.response == BulletinResponse.OK)
            {
                // The message is cleared locally before the refresh, so the post form shows at
                // once.
                data.PlayerMessage = null; 
                UpdateUI();
                CheckDataUpdate();
            }
            else
            {
				popupService.DisplayErrorPopupController("Error while removing message");
            }
        }
		
		#endregion

        /// <summary>
        /// Timestamps are in milliseconds. The difference is cut to whole seconds and then to whole
        /// minutes, e.g. 45000 gives "45 SEC" and 95000 gives "1 MIN".
        /// </summary>
        public static string FormatTimeAgo(long timestamp)
        {
            int seconds = (int)(DateUtil.ServerTime.GetServerTime() - timestamp) / 1000;
            if (seconds < 60)
            {
                return seconds + " SEC";
            }
            int minuts = seconds / 60;
            return minuts + " MIN";
        }

    }
}
