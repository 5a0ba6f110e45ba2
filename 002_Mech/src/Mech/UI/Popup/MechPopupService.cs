/*
 * Creates popup controllers through viewControllerFactory, fills them with their values and hands
 * each one to one of three display routes: ForceShowPopup, AttemptDisplayPopup or
 * EnqueueAfterBattleAndTutorialPopup. The third route checks game state at the moment of the call.
 * While a tutorial is active the popup waits in afterTutorialPopupsQueue. While a fight is running
 * it waits in afterBattlePopupsQueue. Otherwise it goes straight to AttemptDisplayPopup.
 * Initialize hooks the battle-finished and tutorial-finished events to drain the matching queue,
 * so it must run before any queued popup can appear, and every Display method returns the
 * controller it created so callers keep a handle to it.
 */
#region Using Statements

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Mech.Battle;
using Mech.Facebook;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.UIScripts;
using Mech.UI.Views;
using Mech.UI.Views.Hangar;
using Mech.UI.Views.Leaderboard;
using Mech.UI.Views.Misc.Help;
using Mech.UI.Views.Shop;
using Mech.Util;

using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Unity;
using Toolbox.UI;
using Toolbox.UI.Popup;
using Toolbox.Util;

using Ionic.Zlib;
using ToolboxScripts.UI;

using Planets = Assets.Scripts.Mech.Model.Galaxy;

#endregion

namespace Mech.UI.Popup
{
	public class MechPopupService : PopupService
	{
		#region Dependencies

		/// <summary>
		/// Source of the battle-finished and tutorial-finished events that release the two waiting
		/// queues; in this class it is used only in Initialize.
		/// </summary>
		[Inject]
		private GlobalEventDispatcher ged;

		[Inject]
		private Tutorial.TutorialService TutorialService;

		/// <summary>
		/// Receives a view event each time the diamond purchase popup is opened.
		/// </summary>
		[Inject]
		private Analytics.MechAnalyticsService analyticsService;

		#endregion

		/// <summary>
		/// Popups held back because a fight was in progress when they were requested; they are
		/// released in arrival order when the battle ends.
		/// </summary>
		private Queue<PopupController> afterBattlePopupsQueue = new Queue<PopupController>();
		/// <summary>
		/// Popups held back because a tutorial was active when they were requested; they are
		/// released in arrival order when the tutorial finishes.
		/// </summary>
		private Queue<PopupController> afterTutorialPopupsQueue = new Queue<PopupController>();


		public override void Initialize()
		{
			// Base setup runs first, then the handlers are attached; the battle handler ignores
			// the event's three arguments and only drains its queue.
			base.Initialize();
			ged.OnBattleFinished += (a, b, c) => { DisplayAwaitingPopups(afterBattlePopupsQueue); };
			ged.OnTutorialFinished += () => { DisplayAwaitingPopups(afterTutorialPopupsQueue); };
		}

		#region Popups display after other popups are handled

		/// <summary>
		/// Drains the given queue completely, passing popups to AttemptDisplayPopup oldest first,
		/// and does nothing on an empty queue. Popups flushed here are not checked again against
		/// tutorial or battle state, so one queued until a tutorial ends is passed on even if a
		/// fight is running at that moment.
		/// </summary>
		private void DisplayAwaitingPopups(Queue<PopupController> awaitingPopupsQueue)
		{
			while(awaitingPopupsQueue.Count > 0)
			{
				var queuedPopup = awaitingPopupsQueue.Dequeue();
				AttemptDisplayPopup(queuedPopup);
			}
		}

		#endregion

		#region Generic popups

		/// <summary>
		/// Displays a popup with the specified message, Confirm and cancel buttons where a Callback and Cancel callback respectively is invoked. Only one will be allowed to be active at a time.
		/// </summary>
		/// <param name="confirmationMessage">Confirmation message.</param>
		/// <param name="confirmCallback">Confirm callback.</param>
		/// <param name="cancelCallback">Cancel callback.</param>
		public ConfirmationPopupController DisplayConfirmationPopup(string confirmationMessage,
		                                                            Action confirmCallback = null, Action cancelCallback = null)
		{
			// Confirmations go through AttemptDisplayPopup, unlike the blocking and error popups
			// below, which use ForceShowPopup.
			ConfirmationPopupController confirmationPopupController = viewControllerFactory.CreateViewController<ConfirmationPopupController>();
			confirmationPopupController.SetPopupValues(confirmationMessage, confirmCallback, cancelCallback);
			AttemptDisplayPopup(confirmationPopupController);
			return confirmationPopupController;
		}

		/// <summary>
		/// Same as the string overload, but the controller receives a LocalizedMessage instead of
		/// raw text.
		/// </summary>
		public ConfirmationPopupController DisplayConfirmationPopup(LocalizedMessage localizedMessage,
		                                                            Action confirmCallback = null, Action cancelCallback = null)
		{
			ConfirmationPopupController confirmationPopupController = viewControllerFactory.CreateViewController<ConfirmationPopupController>();
			confirmationPopupController.SetPopupValues(localizedMessage, confirmCallback, cancelCallback);
			AttemptDisplayPopup(confirmationPopupController);
			return confirmationPopupController;
		}

		/// <summary>
		/// Displays a popup with the specified message. This popup will block new popups from being displayed until it is destroyed.
		/// 
		/// </summary>
		/// <returns>The blocking popup.</returns>
		/// <param name="blockingMessage">Blocking message.</param>
		public BlockingPopupController DisplayBlockingPopup(string blockingMessage)
		{
			BlockingPopupController blockingPopupController = viewControllerFactory.CreateViewController<BlockingPopupController>();
			blockingPopupController.SetBlockingMessage(blockingMessage);
			ForceShowPopup(blockingPopupController);
			return blockingPopupController;
		}

		public BlockingPopupController DisplayBlockingPopup(LocalizedMessage localizedMessage)
		{
			BlockingPopupController blockingPopupController = viewControllerFactory.CreateViewController<BlockingPopupController>();
			blockingPopupController.SetBlockingMessage(localizedMessage);
			ForceShowPopup(blockingPopupController);
			return blockingPopupController;
		}

		/// <summary>
		/// Displays a error popup with the specified message where an optional OnConfirmCallback is invoked upon confirmation.
		/// </summary>
		/// <returns>The error popup.</returns>
		/// <param name="msg">Message.</param>
		/// <param name="OnConfirmCallback">On confirm callback.</param>
		public ErrorPopupController DisplayErrorPopupController(string msg, Action OnConfirmCallback = null)
		{
			// Error popups take the ForceShowPopup route, like blocking popups.
			ErrorPopupController errorPopupController = viewControllerFactory.CreateViewController<ErrorPopupController>();
			errorPopupController.SetPopupValues(msg, OnConfirmCallback);
			ForceShowPopup(errorPopupController);
			return errorPopupController;
		}

		public ErrorPopupController DisplayErrorPopupController(LocalizedMessage localizedMessage, Action OnConfirmCallback = null)
		{
			ErrorPopupController errorPopupController = viewControllerFactory.CreateViewController<ErrorPopupController>();
			errorPopupController.SetPopupValues(localizedMessage, OnConfirmCallback);
			ForceShowPopup(errorPopupController);
			return errorPopupController;
		}

		/// <summary>
		/// Displays an information popup with the specified message. This popup does not block popups from being displayed.
		/// </summary>
		/// <param name="localizedMessage">Message.</param>
		public InformationPopupController DisplayInformationPoup(LocalizedMessage localizedMessage, bool showDuringBattle = true)
		{
			InformationPopupController informationPopup = viewControllerFactory.CreateViewController<InformationPopupController>();
			informationPopup.SetInfoMessage(localizedMessage);
			// With showDuringBattle false the popup goes through
			// EnqueueAfterBattleAndTutorialPopup, so an active tutorial can hold it back as well
			// as a fight.
			if(showDuringBattle)
				ForceShowPopup(informationPopup);
			else
				EnqueueAfterBattleAndTutorialPopup(informationPopup);
			return informationPopup;
		}

		/// <summary>
		/// Displays an information popup with the specified message. This popup does not block popups from being displayed.
		/// </summary>
		/// <param name="msg">Message.</param>
		public InformationPopupController DisplayInformationPoup(string msg)
		{
			// This overload has no showDuringBattle option and always uses ForceShowPopup.
			InformationPopupController informationPopup = viewControllerFactory.CreateViewController<InformationPopupController>();
			informationPopup.SetInfoMessage(msg);
			ForceShowPopup(informationPopup);
			return informationPopup;
		}

		#endregion

		#region Mech popups

		/// <summary>
		/// Displays the ship facility details popup.
		/// </summary>
		/// <returns>The ship facility details popup.</returns>
		/// <param name="buildingType">Building type.</param>
		/// <param name="RequestedBuildingChecker">Requested building checker.</param>
		public ShipFacilityDetailsPopupController DisplayShipFacilityDetailsPopup(BuildingType buildingType, Func<Model.Ship.Building, bool> RequestedBuildingChecker, int index = 0)
		{
			ShipFacilityDetailsPopupController shipFacilityDetailsPopup = viewControllerFactory.CreateViewController<ShipFacilityDetailsPopupController>();
			shipFacilityDetailsPopup.SetPopupValues(buildingType, RequestedBuildingChecker, index);
			AttemptDisplayPopup(shipFacilityDetailsPopup);
			return shipFacilityDetailsPopup;
		}

		/// <summary>
		/// Displays the ship facility details popup.
		/// </summary>
		/// <returns>The ship facility details popup.</returns>
		/// <param name="building">Building.</param>
		public ShipFacilityDetailsPopupController DisplayShipFacilityDetailsPopup(Model.Ship.Building building)
		{
			ShipFacilityDetailsPopupController shipFacilityDetailsPopup = viewControllerFactory.CreateViewController<ShipFacilityDetailsPopupController>();
			shipFacilityDetailsPopup.SetPopupValues(building);
			AttemptDisplayPopup(shipFacilityDetailsPopup);
			return shipFacilityDetailsPopup;
		}

		#endregion

		#region Leaderboard

		public Leaderboard2DUIController DisplayLeaderboard(LeaderboardType leaderboardType, int viewingPlanetId = -1)
		{
			var leaderboardUIController = viewControllerFactory.CreateViewController<Leaderboard2DUIController>();
			// Resolves which planet to view. An explicit id wins; with the default -1 the ship's
			// current planet is used, except that planet id 0 maps to -1. Example: (-1, current 7)
			// gives 7, (-1, current 0) gives -1, (4, any current) gives 4.
			leaderboardUIController.ViewingPlanetId = viewingPlanetId == -1 ? GameContainer.Player.SelectedShip.CurrentPlanetId == 0 ? -1 : GameContainer.Player.SelectedShip.CurrentPlanetId : viewingPlanetId;
			// LoadLeaderboard is handed to ExecuteWhenLoaded so that it runs once the controller's
			// view is loaded, instead of being called directly before display.
			leaderboardUIController.ExecuteWhenLoaded(a => {
				leaderboardUIController.LoadLeaderboard(leaderboardType);
			});
			AttemptDisplayPopup(leaderboardUIController);
			return leaderboardUIController;
		}

		#endregion

		/// <summary>
		/// Shows the shop confirm popup with a callback when confirmed
		/// </summary>
		/// <param name="count">The number of items to be bought</param>
		/// <param name="max">The total number of items</param>
		/// <param name="title">The localized title of the popup</param>
		/// <param name="type">The type of confirmation popup</param>
		/// <param name="costOfOne">The cost of buying one item (used for purchasing diamonds)</param>
		/// <param name="callback">The callback invoked with the quantity chosen</param>
		public ShopConfirmPopupController DisplayShopConfirm(int count, int max, LocalizedString title, ShopConfirmType type = ShopConfirmType.NORMAL, int costOfOne = 0, Action<int> callback = null) {
			var popup = viewControllerFactory.CreateViewController<ShopConfirmPopupController>();
			popup.SetPopupValues(count, max, title, type, costOfOne, callback);
			AttemptDisplayPopup(popup);
			return popup;
		}

		public MechNamePopupController DisplayMechName(string name, Action<string> callback)
		{
			var popup = viewControllerFactory.CreateViewController<MechNamePopupController>();
			popup.SetPopupValues(name, callback);
			AttemptDisplayPopup(popup);
			return popup;
		}

		public DisconnectionPopupController DisplayDisconnectionPopup()
		{
			// Created without any values and forced rather than attempted.
			var popup = viewControllerFactory.CreateViewController<DisconnectionPopupController>();
			ForceShowPopup(popup);
			return popup;
		}

		public DiamondPurchasePopupController DisplayDiamondPurchasePopup(Analytics.DiamondPurchaseInitiator diamondPurchaseInitiator)
		{
			// The view event is logged before the popup is created, using the initiator's enum
			// name as text.
			analyticsService.LogViewPurchaseDiamonds(diamondPurchaseInitiator.ToString());
			var popup = viewControllerFactory.CreateViewController<DiamondPurchasePopupController>();
			ForceShowPopup(popup);
			return popup;
		}

		#region WarEvent

		/// <summary>
		/// These three popups need no values, so they go through CreateAndAttemptToDisplay.
		/// </summary>
		public JoinedWarPopupController DisplayJoinedWarPopup()
		{
			return CreateAndAttemptToDisplay<JoinedWarPopupController>();
		}

		public WarRewardsInfoPopupController DisplayWarRewardsInfoPopup()
		{
			return CreateAndAttemptToDisplay<WarRewardsInfoPopupController>();
		}

		public PlanetRewardsInfoPopupController DisplayPlanetRewardsInfoPopup()
		{
			return CreateAndAttemptToDisplay<PlanetRewardsInfoPopupController>();
		}

		public DailyRewardsPopupController DisplayDailyRewardsPopup(int curentDay)
		{
			var popup = viewControllerFactory.CreateViewController<DailyRewardsPopupController>();
			popup.SetValues(curentDay);
			// Daily rewards are queued like war and planet results, so they wait out any active
			// tutorial or running fight.
			EnqueueAfterBattleAndTutorialPopup(popup);
			return popup;
		}

		public WarResultPopupController DisplayWarResult(WarResultPopupController.Result result, int rank)
 		{
			var popup = viewControllerFactory.CreateViewController<WarResultPopupController>();
			popup.SetValues(result, rank);
			// EnqueueAfterBattleAndTutorialPopup returns the same controller it was given, so its
			// result can be returned directly.
			return EnqueueAfterBattleAndTutorialPopup(popup);
		}

		#endregion

		public PlanetResultPopup DisplayPlanetResult(Planets.Planet planet, bool nuetralized, PlanetResultPopup.State state, int rank)
		{
			var popup = viewControllerFactory.CreateViewController<PlanetResultPopup>();
			// The nuetralized flag becomes the popup's neutralized field, which
			// ProtectionTimeInHours uses to decide whether a nonzero period is shown.
			popup.SetValues(planet, nuetralized, state, rank);
			EnqueueAfterBattleAndTutorialPopup(popup);
			return popup;
		}

		public DiamondSpendConfirmationPopupController DisplayDiamondSpendConfirm(int cost, LocalizedString purchaseType, Analytics.DiamondPurchaseInitiator purchaseIndicator, Action onConfirm)
		{
			var popup = viewControllerFactory.CreateViewController<DiamondSpendConfirmationPopupController>();
			popup.SetValues(cost, purchaseType, purchaseIndicator, onConfirm);
			// Forced like the purchase popup; the initiator and onConfirm are forwarded to the
			// controller unchanged.
			ForceShowPopup(popup);
			return popup;
		}

		public RefuelPopupController DisplayRefuelPopup(bool isOutOfFuel)
		{
			var popup = viewControllerFactory.CreateViewController<RefuelPopupController>();
			// The flag is set as a property before display rather than through a SetValues call.
			popup.ShowOutOfFuelMessage = isOutOfFuel;
			AttemptDisplayPopup(popup);
			return popup;
		} 

		public FinishedShipPopup DisplayShipUpgradeRewardPopup(int shipLvl, int diamondsReward)
		{
			var popup = viewControllerFactory.CreateViewController<FinishedShipPopup>();
			// The reward is set before queueing, so it is in place whenever the queued popup is
			// finally shown.
			popup.DiamondReward = diamondsReward;
			return EnqueueAfterBattleAndTutorialPopup(popup);
		}

		public AchievementPopupController DisplayAchievementPopup(AchievementTemplate achievementTemplate)
		{
			var popup = viewControllerFactory.CreateViewController<AchievementPopupController>();
			popup.SetAchievementTemplate(achievementTemplate);
			AttemptDisplayPopup(popup);
			return popup;
		}

		public AchievementRankPopupController DisplayAchievementRankPopup()
		{
			var achievementRankPopup = viewControllerFactory.CreateViewController<AchievementRankPopupController>();
			// RemoveFromPopupQueue for this type is called before the new instance is passed to
			// AttemptDisplayPopup, so the removal cannot affect the instance created here.
			RemoveFromPopupQueue<AchievementRankPopupController>();
			AttemptDisplayPopup(achievementRankPopup);
			return achievementRankPopup;
		}

		#region Init Building popups

		public OutOfDronesPopupController DisplayOutOfDronesPopup(Model.Ship.Building buildingToFinish, Action finishBuildingCallback)
		{
			var popup = viewControllerFactory.CreateViewController<OutOfDronesPopupController>();
			// Both fields must be set before the popup is shown, because its OnEnabled reads
			// BuildingToFinish and its continue button invokes OnRequestSpeedup directly.
			popup.OnRequestSpeedup = finishBuildingCallback;
			popup.BuildingToFinish = buildingToFinish;
			ForceShowPopup(popup);
			return popup;
		}

		#endregion

		#region Player Details

		public PlayerDetailsPopupController DisplayPlayerDetailsPopup(long playerOid)
		{
			var playerDetailsView = viewControllerFactory.CreateViewController<PlayerDetailsPopupController>();
			// SetPlayerId runs inside the callback given to AttemptDisplayPopup instead of being
			// called on the controller before display.
			AttemptDisplayPopup(playerDetailsView, view =>
			{
				playerDetailsView.SetPlayerId(playerOid);
			});

			return playerDetailsView;
		}

		#endregion

		public PartRewardPopupController DisplayPartRewardPopup(long[] itemOids)
		{
			var popup = viewControllerFactory.CreateViewController<PartRewardPopupController>();
			// itemOids must name items that are already in the player's MechPartsStorage, because
			// the popup looks each one up there.
			popup.SetValues(itemOids);
			AttemptDisplayPopup(popup);
			return popup;
		}

		public ModifyColorPalettePopupController DisplayModifyColorPalettePopup(Action OnCloseCallback)
		{
			var popup = CreateAndAttemptToDisplay<ModifyColorPalettePopupController>();
			// Setting the callback after display still works, because the close button's handler
			// reads OnCloseCallback when it is clicked, not when it is wired.
			popup.OnCloseCallback = OnCloseCallback;
			return popup;
		}

		public BuildingQueuePopupController DisplayBuildingQueue()
		{
			return CreateAndAttemptToDisplay<BuildingQueuePopupController>();
		}

		public HelpPopupController DisplayHelpPopup(HelpType helpType)
		{
			var popup = viewControllerFactory.CreateViewController<HelpPopupController>();
			popup.SetValues(helpType);
			AttemptDisplayPopup(popup);
			return popup;
		}

		public TutorialAssistancePopupController DisplayTutorialAssistancePoup(string message, Action OnCloseCallback)
		{
			var informationPopup = viewControllerFactory.CreateViewController<TutorialAssistancePopupController>();
			informationPopup.SetInfoMessage(message);
			// The close callback is attached to OnControllerDisabled rather than to a button.
			// Since the popup is queued, during a tutorial it does not appear until the tutorial
			// ends.
			informationPopup.OnControllerDisabled += c => { OnCloseCallback(); };
			EnqueueAfterBattleAndTutorialPopup(informationPopup);
			return informationPopup;
		}

		/// <summary>
		/// Enqueues the after battle and tutorial popup.
		/// </summary>
		/// <returns>The popup controller</returns>
		public T EnqueueAfterBattleAndTutorialPopup<T>(T controller) where T : PopupController
		{
			// Tutorial takes priority: while any tutorial is active the popup goes to the tutorial
			// queue even if a fight is also running. Otherwise a missing BattleState or
			// MechFightState counts as no fight and the popup is attempted at once; with both
			// present it waits for the battle to end.
			if(GameContainer.Player.GetActiveTutorial() != TutorialKey.UNDEFINED)
			{
				afterTutorialPopupsQueue.Enqueue(controller);
			}
			else if(GameContainer.BattleState == null || GameContainer.BattleState.MechFightState == null)
			{
				AttemptDisplayPopup(controller);
			}
			else
			{
				afterBattlePopupsQueue.Enqueue(controller);
			}
			return controller;
		}

		private T CreateAndAttemptToDisplay<T>() where T : PopupController, new()
		{
			// The new() constraint limits this helper to controllers with a public parameterless
			// constructor, for popups that need no values before display.
			var controller = viewControllerFactory.CreateViewController<T>();
			AttemptDisplayPopup(controller);
			return controller;
		}
	}
}
