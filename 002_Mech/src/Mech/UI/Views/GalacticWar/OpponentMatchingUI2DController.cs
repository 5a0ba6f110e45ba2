/*
 * Runs the pre-battle opponent screen: on enable it asks the server for an opponent if none is
 * stored, shows both sides' details, and lets the player browse enemy mechs, pay to shuffle or
 * engage. State lives in GameContainer.BattleState.MatchedOpponentInfo: RequestMatch clears it and
 * sends a request, and OnReceivedMatchInfo restores the previous value if the request fails, then
 * refreshes. UpdateUI rebuilds every panel from that shared state, while dispatcher events refresh
 * only the credits, fuel and shuffle parts. A per-tick check sends the player out of the screen
 * once the current planet is no longer in conflict.
 */
using Assets.Scripts.Mech.Model.Galaxy;
using Toolbox.DependencyInjection;
using MilaDex.Toolbox.Util;
using Mech.Analytics;
using Mech.Battle;
using Mech.Battle.Pvp;
using Mech.Battle.Pvp.Matching;
using Mech.GameData;
using Mech.GameState;
using Mech.Model.Galaxy;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.SceneControllers;
using Mech.Shutdown;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.UI.Views.Mech;
using Mech.Util;
using Toolbox;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.UI;
using Toolbox.Util;
using ToolboxScripts.UI;
using UnityEngine;

namespace Mech.UI.Views.GalacticWar
{
	/// <summary>
	/// View controller for the opponent matching screen; its enemy-mech panel and consumable
	/// selection are sub-views registered once at initialization.
	/// </summary>
	public class OpponentMatchingUI2DController : ViewController
	{
		/// <summary>
		/// How long, in milliseconds, the battle-type banner stays up while no opponent is shown,
		/// after which a queued task hides it.
		/// </summary>
		private const int DELAY_SHOW_BATTLE_TYPE_MS = 6500;

		[Inject]
		private MechPopupService mechPopupService;

		[Inject]
		private MechGuiService mechGuiService;

		[Inject]
		private MechScenesManager sceneManager;

		[Inject]
		private Connection connection;

		[Inject]
		private BattleService battleService;

		[Inject]
		private PvPBattleService pvPBattleService;

		[Inject]
		private GlobalEventDispatcher ged;

		[Inject]
		private TaskManager taskManager;

		[Inject]
		private MechAnalyticsService mechAnalyticsService;

		[Inject]
		private GameStateService gameStateService;

		[Inject]
		private Mech2DUIController enemyMechDetailsController;

		[Inject]
		private ConsumableSelectionController consumableSelectionController;

		[Inject]
		private ShutdownService shutdownService;

		/// <summary>
		/// Position of the enemy mech shown in the details panel; the previous/next buttons wrap it
		/// around the non-null mech count, and RequestMatch resets it to 0.
		/// </summary>
		private int enemyMechIndex = 0;

		/// <summary>
		/// Opponent that was showing before the last request, restored into BattleState when the
		/// server answers with anything but SUCCESS, so a failed shuffle keeps the old match.
		/// </summary>
		private MatchedOpponentInfo prevMatchedOpponent;

		/// <summary>
		/// True from a shuffle request until its response arrives; while set, a cleared opponent
		/// does not bring the battle-type banner back.
		/// </summary>
		private bool shuffled = false;

		public override string ViewFilePath {
			get { return "GalacticWar/OpponentMatchingUI2D"; }
		}

		protected override bool Disables3DUICamera {
			get { return true; }
		}

		protected override void InitializeController()
		{
			RegisterSubViews();
		}

		private void RegisterSubViews()
		{
			RegisterSubViewController(enemyMechDetailsController, PreBattle2DUIElement.subview_enemy_mech);
			RegisterSubViewController(consumableSelectionController, PreBattle2DUIElement.subview_powerup_selection);
		}

		/// <summary>
		/// UI handlers are set on every enable, but only dispatcher handlers are removed on
		/// disable. A match is requested only when BattleState has no opponent, so coming back to
		/// the view reuses the stored one.
		/// </summary>
		protected override void OnEnabled ()
		{
			RegisterUIEventHandlers();
			RegisterDispatcherEventHandlers();
			UpdateUI();

			if (GameContainer.BattleState.MatchedOpponentInfo == null) {
				RequestMatch(false);
			}
		}

		protected override void OnDisabled ()
		{
			UnRegisterDispatcherEventHandlers();
		}

		private void UpdateUI()
		{
			UpdatePlayerInfoUI();
			UpdateShipInfoUI();
			UpdateMatchedWithEnemyUI();
			UpdateEnemyDetailsUI();
			UpdateButtons();
		}

		/// <summary>
		/// Called last from UpdateUI, so these enabled states replace the ones set earlier in the
		/// same pass.
		/// </summary>
		private void UpdateButtons()
		{
			var opponentInfo = GameContainer.BattleState.MatchedOpponentInfo;
			UIView.SetButtonEnabled(PreBattle2DUIElement.btn_engage, (opponentInfo != null));
			UIView.SetButtonEnabled(PreBattle2DUIElement.btn_shuffle, (opponentInfo != null));
		}

		private void UpdateEnemyDetailsUI()
		{
			var opponentInfo = GameContainer.BattleState.MatchedOpponentInfo;
			var battleType = GameContainer.BattleState.BattleType;

			// NPC skirmishes have no enemy details to browse, so the panel is left untouched for
			// them.
			if (opponentInfo != null && battleType != BattleType.NPC_SKIRMISH)
			{
				var enemyMechCount = GetEnemyMechCount ();
				UIView.SetLabel(PreBattle2DUIElement.lbl_enemy_mech_number, enemyMechIndex + 1, enemyMechCount);
                // enemyMechIndex is reset to 0 whenever a new match is requested, and GetEnemyMechCount
                // counts only non-null entries, so the index is assumed to stay within Mechs.
                enemyMechDetailsController.MechInBattle = opponentInfo.Mechs[enemyMechIndex];
			}
		}

		private void UpdateMatchedWithEnemyUI()
		{
			var battleType = GameContainer.BattleState.BattleType;
			var opponentInfo = GameContainer.BattleState.MatchedOpponentInfo;

			// An opponent only counts as shown when one exists and the battle is not an NPC
			// skirmish; an NPC skirmish with an opponent falls through to the banner branch below.
			var enemyMatched = opponentInfo != null && (battleType != BattleType.NPC_SKIRMISH);
			UIView.ShowElement(PreBattle2DUIElement.grp_enemy_matched, enemyMatched);
			UIView.SetButtonEnabled(PreBattle2DUIElement.btn_engage, enemyMatched);
			UIView.SetButtonEnabled(PreBattle2DUIElement.btn_shuffle, enemyMatched);

			if(enemyMatched)
			{
				var opponentAvatar = opponentInfo.FacebookUserInfo.FacebookAvatar(120);
				// When no avatar texture comes back, the previous texture is kept instead of being
				// cleared.
				if(opponentAvatar != null)
				{
					UIView.SetTexture(PreBattle2DUIElement.texture_enemy_avatar_image, opponentAvatar);
				}
				UIView.SetLabel(PreBattle2DUIElement.lbl_enemy_name, opponentInfo.OpponentName);
				UIView.SetLabel(PreBattle2DUIElement.lbl_enemy_mechs_performance, opponentInfo.MechPerformance);
				// A ranking of -1 is shown as "-".
				UIView.SetLabel(PreBattle2DUIElement.lbl_enemy_ranking, opponentInfo.Ranking == -1 ? "-" : opponentInfo.Ranking.ToString());
				UIView.SetLabel(PreBattle2DUIElement.lbl_player_mechs_performance, GameContainer.Player.SelectedShip.MechsPerformance);
				UIView.SetLabel(PreBattle2DUIElement.lbl_winstreak, GameContainer.Player.WinStreak);

				// Only non-free PvP types show rewards and may show the shuffle button; free PvP
				// hides both.
				if (!GameContainer.BattleState.BattleType.IsFreePvpType())
				{
					UIView.ShowElement(PreBattle2DUIElement.btn_shuffle, GameContainer.BattleState.BattleType.IsShuffleAllowed());
					UIView.ShowElement(PreBattle2DUIElement.grp_rewards, true);
					UIView.SetLabel(PreBattle2DUIElement.lbl_reward_credits, GetReward(RewardType.CREDITS));
					UIView.SetLabel(PreBattle2DUIElement.lbl_reward_faction_points, GetReward(RewardType.FACTION_POINTS));
					UIView.SetLabel(PreBattle2DUIElement.lbl_reward_large_tokens, GetReward(RewardType.LARGE_TOKENS));
				}
				else
				{
					UIView.ShowElement(PreBattle2DUIElement.btn_shuffle, false);
					UIView.ShowElement(PreBattle2DUIElement.grp_rewards, false);
				}

				// Runs after the branches above so the shuffle cost and its enabled state reflect
				// the player's current credits.
				UpdateShuffleButton();
			}
			else if(!shuffled)
			{
				// The argument is always true in this branch, so the banner is shown; it is hidden
				// again by the delayed task below.
				UIView.ShowElement(PreBattle2DUIElement.grp_battle_type, !enemyMatched);
				UIView.ShowElement(PreBattle2DUIElement.grp_skirmish, 
					battleType == BattleType.SKIRMISH || battleType == BattleType.NPC_SKIRMISH || battleType == BattleType.FRIENDLY_PVP || battleType == BattleType.ALLY_COMPETITION_PVP);
				UIView.ShowElement(PreBattle2DUIElement.grp_base_assault, battleType == BattleType.BASE_ASSAULT || battleType == BattleType.BASE_ASSAULT_REVENGE);
				// The task checks IsEnabled because the view may have been closed during the 6500
				// ms delay.
				taskManager.AddTask(() => {
					if(IsEnabled){
						UIView.ShowElement(PreBattle2DUIElement.grp_battle_type, false);
					}
				}, DELAY_SHOW_BATTLE_TYPE_MS);
			}
		}

		private void UpdateShuffleButton()
		{
			var opponentInfo = GameContainer.BattleState.MatchedOpponentInfo;
			if (opponentInfo != null)
			{
				UIView.SetLabel(PreBattle2DUIElement.lbl_shuffle_cost, opponentInfo.FindNextOpponentCost);
				// Shuffle is enabled only when the cost fits the stored credits: cost 500 with 400
				// credits disables it, cost 400 with 400 enables it.
				UIView.SetButtonEnabled(PreBattle2DUIElement.btn_shuffle, (opponentInfo.FindNextOpponentCost <= GameContainer.Player.SelectedShip.GoldInStorages));
			}
		}

		private void UpdatePlayerInfoUI()
		{
			var playerAvatar = GameContainer.Player.FacebookUserInfo.FacebookAvatar(120);
			if(playerAvatar != null)
			{
				UIView.SetTexture(PreBattle2DUIElement.texture_avatar_image, playerAvatar);
			}
			UIView.SetLabel(PreBattle2DUIElement.lbl_player_name, GameContainer.Player.PlayerName);
			var playerRank = GameContainer.Player.Rank;
			UIView.SetLabel(PreBattle2DUIElement.lbl_ranking, playerRank == -1 ? "-" : playerRank.ToString());
		}

		private void UpdateShipInfoUI()
		{
			UpdateFuelBar();
			UpdateCredits();
		}

		private void UpdateFuelBar()
		{
			var fuelInStorage = GameContainer.Player.SelectedShip.Fuel;
			var fuelCapacity = GameContainer.Player.SelectedShip.MaxFuel;
			UIView.SetLabel(PreBattle2DUIElement.lbl_fuel, fuelInStorage, fuelCapacity);
			UpdateBarValue(PreBattle2DUIElement.pb_fuel, fuelInStorage, fuelCapacity);
		}

		private void UpdateCredits()
		{
			var creditsInStorage = GameContainer.Player.SelectedShip.GoldInStorages;
			var storageCapacity = GameContainer.Player.SelectedShip.GoldStoragesCapacity;
			UIView.SetLabel(PreBattle2DUIElement.lbl_credits, creditsInStorage, storageCapacity);
			UpdateBarValue(PreBattle2DUIElement.pb_credits, creditsInStorage, storageCapacity);
		}

		/// <summary>
		/// Fills a progress bar with current/max, for example 30 fuel of 120 gives 0.25; a max of 0
		/// gives 0 instead of a division by zero. The value is not clamped, so current above max
		/// gives more than 1.
		/// </summary>
		private void UpdateBarValue(PreBattle2DUIElement pbElement, float currentValue, int maxValue)
		{
			var barValue = maxValue == 0 ? 0f : currentValue/maxValue;
			UIView.SetValue(pbElement, barValue);
		}

		private void RegisterUIEventHandlers()
		{
			UIView.SetButtonHandler(PreBattle2DUIElement.btn_back, (el) => {
				OnBackButtonClicked();
			});
			UIView.SetButtonHandler(PreBattle2DUIElement.btn_home, (el) => {
				OnBackToMainMenuClicked();
			});
			UIView.SetButtonHandler(PreBattle2DUIElement.btn_shuffle, (el) => {
				OnShuffleClicked();
			});
			UIView.SetButtonHandler(PreBattle2DUIElement.btn_engage, (el) => {
				OnEngageClicked();
			});
			UIView.SetButtonHandler(PreBattle2DUIElement.btn_previous_enemy_mech, (el) => {
				OnPreviousEnemyMechClicked();
			});
			UIView.SetButtonHandler(PreBattle2DUIElement.btn_next_enemy_mech, (el) => {
				OnNextEnemyMechClicked();
			});
			UIView.SetButtonHandler(PreBattle2DUIElement.btn_add_credits, (el) => {
				mechGuiService.EnableCreditsShopPanel();
			});
			UIView.SetButtonHandler(PreBattle2DUIElement.btn_add_fuel, (el) => {
				mechPopupService.DisplayRefuelPopup(false);
			});
			UIView.SetButtonHandler(PreBattle2DUIElement.btn_add_diamonds, (el) => {
				mechPopupService.DisplayDiamondPurchasePopup(DiamondPurchaseInitiator.OPPONENT_MENU);
			});
		}

		private void OnEngageClicked()
		{
			// During a server shutdown no battle is requested; the error popup's callback returns
			// to the main menu.
			if(shutdownService.IsShuttingDown)
			{
				mechPopupService.DisplayErrorPopupController(
					new LocalizedMessage(LocalizedString.LBL_SERVER_SHUTDOWN), () => {
						sceneManager.SwitchToMainMenuScene (null);
					});
				return;
			}

			// Both buttons are disabled before the request is sent so a second click cannot send
			// another battle request.
			UIView.SetButtonEnabled(PreBattle2DUIElement.btn_engage, false);
			UIView.SetButtonEnabled(PreBattle2DUIElement.btn_shuffle, false);
			connection.SendPacket(new CM_REQUEST_PVP_BATTLE()
			 {
				 matchType = GetMatchType(),
				shipOid = GameContainer.Player.SelectedShip.UniqueId
			});

			mechAnalyticsService.LogEngage();
		}

		private void OnShuffleClicked()
		{
			// Reads MatchedOpponentInfo without a null check; the shuffle button is only enabled
			// while an opponent is set.
			mechAnalyticsService.LogShuffle(GameContainer.BattleState.MatchedOpponentInfo.FindNextOpponentCost);
			RequestMatch(true);
		}

		private void OnBackToMainMenuClicked()
		{
			GameContainer.GameStateInfo.CurrentGameState = GameState.GameState.MAIN_MENU;
			sceneManager.SwitchToMainMenuScene(null);
		}

		private void OnBackButtonClicked()
		{
			// The game state becomes MAIN_MENU here too, even though the scene switched to is the
			// galactic war scene.
			GameContainer.GameStateInfo.CurrentGameState = GameState.GameState.MAIN_MENU;
			sceneManager.SwitchToGalacticWarScene(null);

			Debug.Log("Go back to galactic war scene!");
		}

		/// <summary>
		/// Steps backwards with wrap-around: with 3 mechs, index 0 becomes 2.
		/// </summary>
		private void OnPreviousEnemyMechClicked()
		{
			var opponentInfo = GameContainer.BattleState.MatchedOpponentInfo;
			if (opponentInfo != null)
			{
				enemyMechIndex--;
				if (enemyMechIndex < 0) {
					enemyMechIndex = GetEnemyMechCount()-1;
				}
				UpdateEnemyDetailsUI();
			}
		}

		/// <summary>
		/// Steps forwards with wrap-around: with 3 mechs, index 2 becomes 0.
		/// </summary>
		private void OnNextEnemyMechClicked()
		{
			var opponentInfo = GameContainer.BattleState.MatchedOpponentInfo;
			if (opponentInfo != null)
			{
				enemyMechIndex++;
				if (enemyMechIndex >= GetEnemyMechCount()) {
					enemyMechIndex = 0;
				}
				UpdateEnemyDetailsUI();
			}
		}

		private void RegisterDispatcherEventHandlers ()
		{
			ged.OnTick += OnTick;
			ged.OnShipChanged += OnShipChanged;
			ged.OnGoldStorageChanged += OnGoldStorageChanged;
		}

		private void UnRegisterDispatcherEventHandlers()
		{
			ged.OnTick -= OnTick;
			ged.OnShipChanged -= OnShipChanged;
			ged.OnGoldStorageChanged -= OnGoldStorageChanged;
		}

		/// <summary>
		/// Only for battle types other than NPC skirmish and free PvP: once the ship has no planet
		/// or its planet is not IN_CONFLICT, the player leaves the screen. A player without a
		/// faction goes to the main menu, otherwise to the galactic war scene.
		/// </summary>
		private void OnTick()
		{
			if (GameContainer.BattleState.BattleType != BattleType.NPC_SKIRMISH && 
				!GameContainer.BattleState.BattleType.IsFreePvpType()) {
				var currentPlanet = GetCurrentPlanet ();
				if(currentPlanet == null || currentPlanet.Status != GalacticPlanetsStatus.IN_CONFLICT)
				{
					if(GetCurrentPlayerFaction () == Faction.NONE)
					{
						Debug.Log("Sending player back to main menu scene! No planet or faction!");
						sceneManager.SwitchToMainMenuScene(null);
					}
					else
					{
						Debug.Log("Sending player back to galactic war scene! No planet or faction!");
						sceneManager.SwitchToGalacticWarScene(null);
					}
				}
			}
		}

		private void OnShipChanged(Ship ship)
		{
			// Compares references, so only changes to the currently selected ship object refresh
			// fuel and credits.
			if (GameContainer.Player.SelectedShip == ship) 
			{	
				UpdateShipInfoUI();
			}
		}

		private void OnGoldStorageChanged(GoldStorage storage)
		{
			// Storages are matched to the selected ship by id; a change updates both the credits
			// bar and whether the shuffle is affordable.
			if (storage.ShipUniqueId == GameContainer.Player.SelectedShip.UniqueId) 
			{	
				UpdateCredits();
				UpdateShuffleButton();
			}
		}

		private Planet GetCurrentPlanet()
		{
			return GameContainer.Player.SelectedShip.CurrentPlanet;
		}

		private string GetTimeToPlanetBattleEnd()
		{
			var timeLeft = GetCurrentPlanet().EndTime - DateUtil.ServerTime.GetServerTime ();
			return StringUtil.FormatDHMS (timeLeft, false);
		}

		private Faction GetCurrentPlayerFaction()
		{
			return GameContainer.Player.GalacticWar.Side;
		}

		/// <summary>
		/// Friendly PvP, ally competition PvP and base assault revenge ask for a DESIRED match;
		/// every other battle type asks for NORMAL.
		/// </summary>
		private MatchType GetMatchType()
		{
			var battleType = GameContainer.BattleState.BattleType;
			if (battleType == BattleType.FRIENDLY_PVP || 
				battleType == BattleType.ALLY_COMPETITION_PVP ||
				battleType == BattleType.BASE_ASSAULT_REVENGE)
			{
				return MatchType.DESIRED;
			}
			else
			{
				return MatchType.NORMAL;
			}
		}

		/// <summary>
		/// Returns the amount of the first reward entry of the given type, or 0 when there is no
		/// opponent or no such entry.
		/// </summary>
		private int GetReward(RewardType rewardType)
		{
			var opponentInfo = GameContainer.BattleState.MatchedOpponentInfo;
			if (opponentInfo != null)
			{
				foreach (var reward in opponentInfo.Rewards)
				{
					if (reward.rewardType == rewardType)
					{
						return reward.rewardAmount;
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Null slots in the opponent's mech list are skipped, so this count, not the list length,
		/// bounds enemyMechIndex.
		/// </summary>
		private int GetEnemyMechCount()
		{
			var opponentInfo = GameContainer.BattleState.MatchedOpponentInfo;
			var count = 0;
			if (opponentInfo != null) {				
				foreach (MechInBattle mechInBattle in opponentInfo.Mechs) {
					if (mechInBattle != null) {
						count++;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Clearing the opponent before UpdateUI puts the screen into its waiting state, with
		/// engage and shuffle disabled, before the packet is sent. A shuffle passes true so the
		/// server picks a new opponent and the banner stays hidden.
		/// </summary>
		private void RequestMatch(bool requestNewOpponent)
		{
			if(requestNewOpponent)
			{
				shuffled = true;
			}
			prevMatchedOpponent = GameContainer.BattleState.MatchedOpponentInfo;
			GameContainer.BattleState.MatchedOpponentInfo = null;
			enemyMechIndex = 0;
			UpdateUI();
			
			connection.SendPacket(new RequestMatchPacket()
			 {
				 matchType = GetMatchType(),
				shipOid = GameContainer.Player.SelectedShip.ShipUniqueId,
				requestNewOpponent = requestNewOpponent
			});
		}

		/// <summary>
		/// Server answer to RequestMatch. On SUCCESS it only refreshes, showing whatever
		/// BattleState holds at that point; any other response restores the previous opponent, and
		/// responses missing from the switch show no popup.
		/// </summary>
		[PacketListener]
		private void OnReceivedMatchInfo(MatchResponsePacket matchResponsePacket)
		{
			if(matchResponsePacket.matchResponse != MatchResponse.SUCCESS)
			{
				GameContainer.BattleState.MatchedOpponentInfo = prevMatchedOpponent;
				switch(matchResponsePacket.matchResponse)
				{
				case MatchResponse.NO_OPPONENTS:
					mechPopupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.MATCH_NO_OPPONENTS), null);
					break;
				case MatchResponse.ERROR_OCCURED:
					mechPopupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.MATCH_ERROR), null);
					break;
				case MatchResponse.NOT_ENOUGH_GOLD:
					mechPopupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.MATCH_NOT_ENOUGH_CREDITS), null);
					break;
				case MatchResponse.ERROR_CHEATER:
					mechPopupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.MATCH_CHEATER), null);
					break;
				}
			}

			// The refresh is skipped when the view has been closed meanwhile; the next OnEnabled
			// rebuilds the UI anyway.
			if(IsEnabled)
			{
				UpdateUI();
			}
			// Cleared on every response, success or failure, so a later empty state shows the
			// battle-type banner again.
			shuffled = false;
		}
	}
}
