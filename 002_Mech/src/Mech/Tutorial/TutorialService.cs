/*
 * Starts tutorials once the main menu UI first comes up and saves tutorial progress. Initialize
 * subscribes OnGameReady to the GUI service's UI-enabled event. On the first main-menu controller,
 * OnGameReady either calls TryEnableTutorial or raises TutorialFinished straight away.
 * TryEnableTutorial asks the player for the active tutorial and opens a TutorialViewController at
 * its saved step. That controller calls SetTutorialStep to save checkpoints, and calls
 * TryEnableTutorial again, which chains one tutorial after another until none is active.
 */
using System;
using Ionic.Zip;
using Mech.Analytics;
using Mech.Battle;
using Mech.Battle.Pvp;
using Mech.Battle.Pvp.TurnService;
using Mech.Facebook;
using Mech.GameData;
using Mech.Model.Player.Settings;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.SceneControllers;
using Mech.StaticData;
using Mech.Tutorial.Template;
using Mech.UI.Popup;
using Mech.UI.Views.Hangar;
using Mech.UI.Views.MainMenu;
using Mech.UI.Views.MainMenu.Shop;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Buffer.Exception;
using Toolbox.UI;
using Toolbox.Util;
using UI.View;
using UnityEngine;

namespace Mech.Tutorial
{
	public class TutorialService : InitializeDependency
	{
		[Inject]
		private MechScenesManager MechScenesManager;
		[Inject]
		private MechGuiService MechGuiService;
		[Inject]
		private ViewControllerFactory factory;
		[Inject]
		private PlayerSettingsManager playerSettingsManager;
		[Inject]
		private GlobalEventDispatcher ged;
		[Inject]
		private Connection connection;
		[Inject] private MechAnalyticsService analyticsService;

		/// <summary>
		/// Set the first time the main menu shows, even when tutorials are then skipped, so later
		/// main-menu enables never re-run this check.
		/// </summary>
		public bool TutorialEnabled;

		public void Initialize()
		{
			MechGuiService.OnUIEnabled += OnGameReady;
		}

		public void OnGameReady(ViewController viewController)
		{
			if (viewController is MainMenu2DUIController && !TutorialEnabled)
			{
				TutorialEnabled = true;
				// Tutorials run when the config flag is on, or on TEST and PROD builds whatever
				// the flag says; every other build only reports the tutorial as finished.
				if (GameContainer.Config.TutorialEnabled || GameContainer.Config.BuildType == BuildType.TEST || GameContainer.Config.BuildType == BuildType.PROD)
				{
					TryEnableTutorial();
				}
				else
				{
					ged.TutorialFinished();
				}
			}
		}

		public void TryEnableTutorial()
		{
			TutorialKey tutorialKey = GameContainer.Player.GetActiveTutorial();
			if (tutorialKey != TutorialKey.UNDEFINED)
			{
				TutorialViewController tutorialViewController = factory.CreateViewController<TutorialViewController>();
				// The stored step is the last saved checkpoint, so a restarted tutorial resumes
				// there rather than at step 0.
				tutorialViewController.SetValues(tutorialKey.GetViewFilePath(), GameContainer.Player.GetTutorialStep(tutorialKey));
				tutorialViewController.Enable(null);
			}
			else
			{
				ged.TutorialFinished();
			}
		}

		/// <summary>
		/// Raised before the analytics log and the stored setting change, with the same key and
		/// step, -1 included.
		/// </summary>
		public Action<TutorialKey, int> OnTutorialStep;

		/// <summary>
		/// Saves the step under the tutorial's setting key. A step of -1 marks the tutorial done.
		/// UNDEFINED has no setting key, so it throws.
		/// </summary>
		public void SetTutorialStep(TutorialKey key, int step)
		{
			if (key == TutorialKey.UNDEFINED)
			{
				throw new IllegalArgumentException(key.ToString());
			}

			if (OnTutorialStep != null)
			{
				OnTutorialStep(key, step);
			}

			analyticsService.LogTutorial(key.ToString(), step);
			playerSettingsManager.SetPlayerSetting(key.GetSettingKey(), step);
		}
	}
}
