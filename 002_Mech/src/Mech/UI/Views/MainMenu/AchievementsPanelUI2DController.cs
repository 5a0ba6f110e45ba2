/*
 * Runs the achievements panel. On enable it builds one AchievementViewDynamicController per
 * achievement template, flags those the player has not yet seen as new, and hands them all to the
 * list component found inside the view. A popup switches between the Available and Completed
 * filters. UpdateUI refreshes the rank label, the rank sprite and the count needed for the next
 * rank, then applies the filter. Completion events are subscribed at initialization and refresh
 * the list only while the panel is enabled.
 */
using Mech.Achievements;
using Mech.GameData;
using Mech.Model.Achievements;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Views.Achievements;
using Mech.UI.Views.DynamicViews;
using Mech.UI.Views.Mech;
using Mech.Util;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.UI.Popup;
using UnityEngine;

namespace Mech.UI.Views.MainMenu
{
	public class AchievementsPanelUI2DController : ViewController
	{
		[Inject]
		private GlobalEventDispatcher ged;

		[Inject]
		private MechGuiService guiService;

		[Inject]
		private ViewControllerFactory viewControllerFactory;

		[Inject]
		private StaticDataLoader staticDataLoader;
		[Inject]
		private AchievementService achievementService;

		[Inject]
		private Mech2DUIController mechUIController;

		private UIListAchievementsViewController achievementsListController;

		/// <summary>
		/// Holds the localized text of the selected filter rather than an enum value, so every
		/// comparison depends on the current language strings.
		/// </summary>
		private string selectedTab;

		public AchievementsPanelUI2DController()
		{
		}

		public override void Initialize()
		{
			base.Initialize ();
			// Subscribed once here and not removed in this class, so the handler also fires while
			// the panel is disabled and checks IsEnabled itself.
			ged.OnAchievementCompleted += OnAchievementCompleted;
		}
		protected override bool Disables3DUICamera
		{
			get
			{
				return true;
			}
		}
		public override string ViewFilePath
		{
			get
			{
				return "MainMenu/AchievementsPanelUI2D";
			}
		}

		private void OnAchievementCompleted(AchievementTemplate achievementTemplate)
		{
			if(IsEnabled)
			{
				UpdateAchievementsList();
			}
		}

		protected override void OnEnabled()
		{
			// Each enable resets the filter to Available.
			selectedTab = global::Localization.instance.Get(LocalizedString.LBL_AVAILABLE.ToString());

			UIView.SetPopupItems( AchievementsPanelUI2DElement.popup_achievement_type, LocalizedString.LBL_AVAILABLE, LocalizedString.LBL_COMPLETED);
			UIView.SetOnSelectionChangedHandler(AchievementsPanelUI2DElement.popup_achievement_type, OnFilterChange);

			UIView.SetButtonHandler (AchievementsPanelUI2DElement.btn_hide, (element) => {
				guiService.DisablePanel<AchievementsPanelUI2DController> ();
			});

			//Get the list from the view
			achievementsListController = UIView.GetElements(AchievementsPanelUI2DElement.grp_achievements_list)[0].GetComponentInChildren<UIListAchievementsViewController>();

			// Templates come from the static data values. IsNew must be set before the item is
			// enabled, because the item's UpdateUI reads it.
			System.Collections.Generic.List<AchievementViewDynamicController> achievementControllers = new System.Collections.Generic.List<AchievementViewDynamicController>();
			foreach(var template in staticDataLoader.DATA.AchievementData.Achievements.Values)
			{
				AchievementViewDynamicController controller = viewControllerFactory.CreateViewController<AchievementViewDynamicController>();
				controller.AchievementTemplate = template;
				controller.IsNew = GameContainer.Player.PlayerAchievements.NewAchievementIds.Contains(controller.AchievementTemplate.AchievementId);

				achievementControllers.Add(controller);
			}

			achievementsListController.AddItems(achievementControllers.ToArray());

			UpdateUI();
		}

		private void OnFilterChange(UIElement element, object selectedObject)
		{
			string str = selectedObject.ToString();
			// Reselecting the current filter is ignored, so UpdateUI does not rerun.
			if(str != selectedTab)
			{
				selectedTab = str;
				Debug.Log("New achievement selected tab: " + selectedTab);

				UpdateUI();
			}
		}

		public void UpdateUI()
		{
			UIView.SetLabel (AchievementsPanelUI2DElement.lbl_rank, EnumUtil.EnumToString(GameContainer.Player.PlayerAchievements.AchievementRank).ToUpper() );
			// The sprite name is the rank's enum name in lower case.
			UIView.SetSprite (AchievementsPanelUI2DElement.sprt_rank, GameContainer.Player.PlayerAchievements.AchievementRank.ToString().ToLower ());

			int achievementsToNextMaxRank = AchievementRankHelper.GetAchievementsNeededForNextRank();

			// A count of zero needed achievements is taken as the top rank; otherwise the label
			// shows how many achievements remain.
			if( achievementsToNextMaxRank == 0)
			{
				UIView.SetLabel(AchievementsPanelUI2DElement.lbl_next_rank, LocalizedString.LBL_REACHED_MAX_RANK );
			}
			else
			{
				UIView.SetLabel(AchievementsPanelUI2DElement.lbl_next_rank, LocalizedString.LBL_NEXT_RANK, achievementsToNextMaxRank );
			}

			UpdateAchievementsList();
		}

		private void UpdateAchievementsList()
		{
			// Any text other than the localized Completed label falls back to Available. The popup
			// selection is set here too, so it matches the filter when this runs from enable or
			// from a completion event.
			if(selectedTab == global::Localization.instance.Get(LocalizedString.LBL_COMPLETED.ToString()))
			{
				UIView.SetSelectedItem(AchievementsPanelUI2DElement.popup_achievement_type, LocalizedString.LBL_COMPLETED);
				achievementsListController.ShowCompletedAchievements();
			}
			else
			{
				UIView.SetSelectedItem(AchievementsPanelUI2DElement.popup_achievement_type, LocalizedString.LBL_AVAILABLE);
				achievementsListController.ShowAvailableAchievements();
			}

		}
	}
}
