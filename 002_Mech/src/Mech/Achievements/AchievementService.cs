/*
 * Tracks which achievements are completed and which are newly available, and shows their popups.
 * The full completed list arrives through OnReceivedAchievements, which first restores the saved
 * new ids. Single completions arrive later and wait in a coroutine until no fight, reward popup or
 * loading menu is showing. Each completion is recorded, marks its follow-up achievements as new,
 * is logged, shows popups and raises an event. New ids are kept both in the player's
 * NewAchievementIds list and in a colon-joined PlayerPrefs string, so they survive restarts.
 */
using System.Collections;
using System.Collections.Generic;
using Mech.GameData;
using Mech.Network;
using Mech.Loading;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;
using Toolbox.Network.Packets;
using Toolbox.Unity;
using UnityEngine;
using Mech.UI.Views.Shop;
using Mech.Model.Achievements;
using Mech.Model.Ship;
using Mech.Analytics;

namespace Mech.Achievements
{
	public class AchievementService : InitializeDependency
	{
		private const string ACHIEVEMENTS_INITIALIZE_PREF = "ACHIEVEMENTS_INITIALIZED";
		private const string NEW_ACHIEVEMENT_IDS_PREF = "NEW_ACHIEVEMENT_IDS";
		
		[Inject]
		private StaticDataLoader staticDataLoader;
		[Inject]
		private MechPopupService popupService;
		[Inject]
		private GlobalEventDispatcher ged;
		[Inject]
		private MonoBehaviourWrapper monoBehaviourWrapper;
		[Inject]
		private LoadingService loadingService;
		[Inject]
		private MechAnalyticsService analyticsService;

		public void Initialize ()
		{
			ged.OnShipUpgradeFinished += OnShipLvlChange;
		}

		/// <summary>
		/// Saved new ids are restored before the loop, because completions below may append more.
		/// Entries not yet notified take the full completion path with popups; entries already
		/// notified are only recorded.
		/// </summary>
		[PacketListener]
		private void OnReceivedAchievements (SM_COMPLETED_ACHIEVEMENTS_INFO packet)
		{
			GameContainer.Player.PlayerAchievements.NewAchievementIds.AddRange (GetNewAchievementIds ());
			foreach (CompletedAchievement achievement in packet.completedAchievements) {

				if (!achievement.hasBeenNotified) {
					OnCompletedAchievement (achievement.achievementId);
				} else {
					GameContainer.Player.PlayerAchievements.AddCompletedAchievement (achievement.achievementId);
				}
			}

			// The rank is set directly here, without the popup that UpdateAchievementRank shows
			// when the rank changes.
			GameContainer.Player.PlayerAchievements.SetRank (AchievementRankHelper.GetCurrentRank ());

			// Runs once per PlayerPrefs store: templates whose RequiredCompletedAchievementId is 0
			// have no prerequisite, and all of them are marked new.
			if (!PlayerPrefs.HasKey (ACHIEVEMENTS_INITIALIZE_PREF)) {
				foreach (AchievementTemplate template in this.staticDataLoader.DATA.AchievementData.Achievements.Values) {
					if (template.RequiredCompletedAchievementId == 0) {
						AddNewAchievementId (template.AchievementId);
					}
				}
				PlayerPrefs.SetInt (ACHIEVEMENTS_INITIALIZE_PREF, 1);
			}
		}

		[PacketListener]
		private void OnReceivedCompletedAchievement (SM_COMPLETED_ACHIEVEMENT packet)
		{
			this.monoBehaviourWrapper.StartCoroutine(DelayAchievementHandling(packet.achievementId));
		}

		private IEnumerator DelayAchievementHandling(int completedAchievementId)
		{
			// Re-checks once a frame until display is allowed; there is no timeout.
			while (!CanDisplayAchievement()) {
				yield return 0;
			}
			OnCompletedAchievement (completedAchievementId);
		}

		private bool CanDisplayAchievement ()
		{
			// Display is blocked while a battle state has an active mech fight, while a part
			// reward popup shows, or while the loading menu controller is up.
			bool canDisplayAchievement = GameContainer.BattleState == null || GameContainer.BattleState.MechFightState == null;

			if (this.popupService.IsDisplayingPopupOfType<PartRewardPopupController> ()) {
				canDisplayAchievement = false;
			}

			if (this.loadingService.IsLoadingMenuController()) {
				canDisplayAchievement = false;
			}
			return canDisplayAchievement;
		}

		public void ClearNewAchievementIds ()
		{
			GameContainer.Player.PlayerAchievements.NewAchievementIds.Clear ();
			PlayerPrefs.DeleteKey (NEW_ACHIEVEMENT_IDS_PREF);
		}

		/// <summary>
		/// The dictionary lookup throws KeyNotFoundException for an id missing from static data,
		/// and by then the id is already recorded. Follow-ups are marked new before any popup
		/// shows, and the rank popup appears only when the rank changes.
		/// </summary>
		private void OnCompletedAchievement (int achievementId)
		{
			GameContainer.Player.PlayerAchievements.AddCompletedAchievement (achievementId);

			AchievementTemplate achievementTemplate = this.staticDataLoader.DATA.AchievementData.Achievements [achievementId];

			NotifyNewAchievements (achievementId);
			this.analyticsService.LogCompletedAchievement (achievementTemplate.LocalizedName.ToString());
			this.popupService.DisplayAchievementPopup (achievementTemplate);

			UpdateAchievementRank ();
			this.ged.AchievementCompleted(this.staticDataLoader.DATA.AchievementData.Achievements [achievementId]);
		}

		private void UpdateAchievementRank ()
		{
			AchievementRank currentRank = AchievementRankHelper.GetCurrentRank ();
			if (currentRank != GameContainer.Player.PlayerAchievements.AchievementRank) {
				GameContainer.Player.PlayerAchievements.SetRank (currentRank);
				this.popupService.DisplayAchievementRankPopup ();
			}
		}

		private void NotifyNewAchievements (int achievementId)
		{
			foreach (AchievementTemplate template in this.staticDataLoader.DATA.AchievementData.Achievements.Values) {
				if (template.RequiredCompletedAchievementId == achievementId && template.CanStartAchievement()) {
					AddNewAchievementId (template.AchievementId);
				}
			}
		}

		private void NotifyNewAchievementsByShipLvl (int shipLvl)
		{
			foreach (AchievementTemplate template in this.staticDataLoader.DATA.AchievementData.Achievements.Values) {
				if (template.RequiredShipLevel == shipLvl && template.CanStartAchievement()) {
					AddNewAchievementId (template.AchievementId);
				}
			}
		}

		/// <summary>
		/// Appends both to memory and to the saved string: with "3" saved, adding 7 stores "3:7".
		/// Duplicates are not filtered.
		/// </summary>
		private void AddNewAchievementId (int achievementId)
		{
			GameContainer.Player.PlayerAchievements.NewAchievementIds.Add (achievementId);
			if (PlayerPrefs.HasKey (NEW_ACHIEVEMENT_IDS_PREF)) {
				PlayerPrefs.SetString (NEW_ACHIEVEMENT_IDS_PREF, PlayerPrefs.GetString (NEW_ACHIEVEMENT_IDS_PREF) + ":" + achievementId);
			} else {
				PlayerPrefs.SetString(NEW_ACHIEVEMENT_IDS_PREF, achievementId.ToString());
			}
		}

		/// <summary>
		/// A missing key yields an empty string. Its single empty part is skipped, so the list is
		/// empty; "3:7" gives 3 and 7. A non-numeric part makes int.Parse throw.
		/// </summary>
		private List<int> GetNewAchievementIds() {
			var ids = new List<int>();
			
			var idsFromPrefs = PlayerPrefs.GetString (NEW_ACHIEVEMENT_IDS_PREF).Split(new char[]{':'});
			foreach (string id in idsFromPrefs) {
				if (!string.IsNullOrEmpty(id)) {
					ids.Add(int.Parse(id));
				}
			}
			return ids;
		}

		/// <summary>
		/// Notifies only when the upgraded ship is strictly above every other ship. With other
		/// ships at 3 and 5, reaching 5 returns early, while reaching 6 marks the templates with
		/// RequiredShipLevel 6 as new.
		/// </summary>
		private void OnShipLvlChange (Ship upgradedShip) {
			int upgradedShipLvl = upgradedShip.Template.Lvl;
			foreach (Ship ship in GameContainer.Player.Ships) {
				if (ship != upgradedShip && ship.Template.Lvl >= upgradedShipLvl) {
					return;
				}
			}
			NotifyNewAchievementsByShipLvl (upgradedShipLvl);
		}
	}

}
