/*
 * Shows reward items one card at a time. SetValues stores the item oids and resets to the first
 * card. UpdateUI runs again from OnEnabled, because it does nothing while the view or the list is
 * missing. Each card is looked up in the player's MechPartsStorage, drawn into the item card
 * sub-view and animated in by a coroutine, and the next button steps through the list and destroys
 * the popup after the last card.
 */
#region Using Statements

using System.Collections;
using System.Collections.Generic;

using Mech.Facebook;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.UI.Popup;
using Mech.UI.Views.Hangar;
using Mech.Util;

using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.UI;
using Toolbox.UI.Popup;
using Toolbox.Unity;

using ToolboxScripts.Util.GameObject;

using UnityEngine;

#endregion

namespace Mech.UI.Views.Shop
{
	/// <summary>
	/// This is the popup that shows the user the parts they received as rewards, one card at a time.
	/// </summary>
	public class PartRewardPopupController : PopupController
	{
		#region Dependencies

		[Inject]
		private Connection Connection;

		[Inject]
		private MechGuiService mechGuiService;

		[Inject]
		private MechPopupService popupService;

		[Inject]
		private StaticData.StaticDataLoader staticDataLoader;

		[Inject]
		private GlobalEventDispatcher ged;

		[Inject]
		private Analytics.MechAnalyticsService mechAnalyticsService;

		[Inject]
		private FacebookService facebookService;

		[Inject]
		private MonoBehaviourWrapper monoBehaviourWrapper;

		#endregion

		public override string ViewFilePath
		{
			get
			{
				return "Popups/PartRewardPopup";
			}
		}

		protected override bool Disables3DUICamera { get { return true; } }

		private ItemViewController rewardItemController;

		private GachaType selectedGachaType;

		private long[] gachaResultItems;
		/// <summary>
		/// Zero-based position in gachaResultItems; the label shows it one-based.
		/// </summary>
		private int currentResult;

		public void SetValues(long[] rewardIds)
		{
			gachaResultItems = rewardIds;
			currentResult = 0;
			UpdateUI();
		}

		protected override void OnEnabled()
		{
			rewardItemController = new ItemViewController(UIView.GetSubView(PartRewardPopupViewElement.subview_item_card));

			UIView.SetButtonHandler(PartRewardPopupViewElement.btn_next, a => { OnGachaRewardContinue(); });
			UIView.SetButtonHandler(PartRewardPopupViewElement.btn_brag, a => { BragOnFb(); });

			UpdateUI();
		}

		protected override void OnDisabled()
		{
			base.OnDisabled();

			// Dropping the list makes any later UpdateUI return early until SetValues supplies new
			// rewards.
			gachaResultItems = null;
		}

		private void UpdateUI()
		{
			if(UIView == null || gachaResultItems == null) return;

			// Example: the second card of five shows 2 and 5.
			UIView.SetLabel(PartRewardPopupViewElement.lbl_result_count, currentResult + 1, gachaResultItems.Length);
			// Bragging is offered only when the network platform is Facebook.
			UIView.ShowElement(PartRewardPopupViewElement.btn_brag, GameContainer.Config.NetworkPlatform == Network.NetworkPlatform.FACEBOOK);

			var reward = GetCurrentGachaReward();

			rewardItemController.SetItemData(reward);

			monoBehaviourWrapper.StartCoroutine(AnimateIncomingCard());
		}

		/// <summary>
		/// Grows the card from a tenth of its size to full scale over 0.5 seconds and waits those
		/// same 0.5 seconds for the tween. It then adds a small shake and plays the card's
		/// AudioSource. A new coroutine starts on every UpdateUI.
		/// </summary>
		private IEnumerator AnimateIncomingCard()
		{
			var startScale = new Vector3(0.1f, 0.1f, 0.1f);
			var go = rewardItemController.UIView.gameObject;
			rewardItemController.UIView.transform.localScale = startScale;

			var tweenScale = UITweener.Begin<TweenScale>(go, 0.5f);
			tweenScale.from = startScale;
			tweenScale.to = Vector3.one;

			yield return new WaitForSeconds(0.5f);

			var shaker = go.GetComponent<RandomShake>() ?? go.AddComponent<RandomShake>();
			shaker.ShakePositionX = shaker.ShakePositionY = true;
			shaker.Shake(0.01f, 0.001f);

			var kaChing = rewardItemController.UIView.GetComponent<AudioSource>();
			kaChing.Play();
		}

		private void OnGachaRewardContinue()
		{
			currentResult++;
			// With three rewards, the third press of next makes currentResult 3, equal to the
			// length, so the card is cleared and the popup destroyed instead of redrawn.
			if(currentResult == gachaResultItems.Length)
			{
				rewardItemController.SetItemData(null);
				currentResult = 0;
				gachaResultItems = null;
				Destroy();
			}
			else
			{
				UpdateUI();
			}
		}

		private void BragOnFb()
		{
			var reward = GetCurrentGachaReward();

			// A pilot posts its own template; any other part posts its MechPartTemplate.
			var pilot = reward as Pilot;
			if(pilot != null)
			{
				var pilotTemplate = pilot.Template;
				facebookService.WallPost_PilotAcquired(pilotTemplate);
			}
			else
			{
				var template = reward.MechPartTemplate;
				facebookService.WallPost_PartAcquired(template);
			}
		}

		private MechPart GetCurrentGachaReward()
		{
			// The oid is a key into the player's storage, so the item must already be there when
			// its card is shown.
			var reward = GameContainer.Player.MechPartsStorage.Items[gachaResultItems[currentResult]];
			return reward;
		}
	}
}
