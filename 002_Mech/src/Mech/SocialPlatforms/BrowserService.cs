/*
 * Routes in-game purchases and friend invites to the web platform the game runs on. On Kongregate
 * it evaluates JavaScript in the hosting page, on Facebook purchases go to FacebookService, and
 * other platforms do nothing.
 */
using System;
using UnityEngine;
using Toolbox.Network;
using Mech.Network;
using Mech.GameData;
using Mech.Model;
using Mech.Model.Ship;
using Toolbox.DependencyInjection;
using Mech.Network.Packets;
using DependencyInjection = Toolbox.DependencyInjection;
using Mech.Facebook;
using Mech.Purchase;

namespace Mech.SocialPlatforms
{
	public class BrowserService
	{

		[Inject]
		private Connection connection;
		
		[Inject]
		private FacebookService facebookService;

		public BrowserService ()
		{
		}

		public void PurchaseItem(MobileProductId productIdStr) {
			if (GameContainer.Config.NetworkPlatform == NetworkPlatform.KONGREGATE)
			{
				// The product id is lower-cased for Kongregate. On success the page calls
				// OnKongregatePurchase on the _GameContainer object with an empty argument; on
				// failure nothing is sent back.
				Application.ExternalEval(
					"kongregate.mtx.purchaseItems(['" + productIdStr.ToString().ToLower() + "']," +
					"function(result){ if(result.success){kongregateUnitySupport.getUnityObject().SendMessage('_GameContainer', 'OnKongregatePurchase',''); }} );");
			}
			else if (GameContainer.Config.NetworkPlatform == NetworkPlatform.FACEBOOK) 
			{		
				facebookService.PurchaseItem(productIdStr);
			}
		}
		
        public void InviteKongregateFriends() {
			//invitation parameters can be set to change the default message, filter which friends show up in the selector dialog, etc
			//http://developer.kongregate.com/pages/api#invitations
            if (GameContainer.Config.NetworkPlatform == NetworkPlatform.KONGREGATE){ 
                // The current profile's user id is passed as kv_inviter, and the not_played filter
                // limits the selector to friends who have not played.
                Application.ExternalEval("kongregate.services.showInvitationBox({content: 'Play Mech Conquest with me!',filter: 'not_played',kv_params: { kv_inviter: '" 
                    + GameContainer.CurrentProfile.UserId + "' }});");
            }
        }

	}
}
