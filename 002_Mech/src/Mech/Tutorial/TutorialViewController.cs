/*
 * Runs one tutorial as a popup. It steps through the TutorialTemplate found on its view and drives
 * the rest of the UI from it. SetValues must come before Enable, because it supplies the view path
 * and the starting step. On enable it checks the start conditions and picks the first step that is
 * not skipped, then moves to that step's screen. It waits until the needed view controllers are
 * loaded, then locks every UI element except the step's own. Each step advances on one trigger: a
 * button, a panel alpha, a delay or a battle end. After the last step it marks the tutorial done
 * and asks TutorialService for the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mech.Analytics;
using Mech.Battle;
using Mech.Battle.Pvp;
using Mech.Battle.Pvp.TurnService;
using Mech.Facebook;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.SceneControllers;
using Mech.StaticData;
using Mech.Tutorial.Template;
using Mech.UI.Popup;
using Mech.UI.Views.Hangar;
using Mech.UI.Views.MainMenu;
using Mech.UI.Views.MainMenu.Shop;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.UI.Popup;
using Toolbox.Util;
using UI.View;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Time = UnityEngine.Time;

namespace Mech.Tutorial
{
	public class TutorialViewController : PopupController
	{
		[Inject]
		private TutorialService TutorialService;
		[Inject]
		private MechScenesManager MechScenesManager;
		[Inject]
		private MechPopupService MechPopupService;
		[Inject]
		private MechGuiService MechGuiService;
		[Inject]
		private MainMenuSceneController mainMenuSceneController;
		[Inject]
		private PvPBattleService PvPBattleService;
		[Inject]
		private GalacticWarService GalacticWarService;
		[Inject]
		private TaskManager taskManager;
		[Inject]
		private ViewControllerFactory ViewControllerFactory;
		[Inject]
		private GlobalEventDispatcher ged;
		[Inject]
		private PvPBattleTurnService battleTurnService;
		[Inject]
		private FacebookService facebookService;
		[Inject]
		private MechAnalyticsService mechAnalyticsService;

		private String ViewName;
		/// <summary>
		/// ViewFilePath comes from SetValues, so it is empty until SetValues has run.
		/// </summary>
		public override String ViewFilePath => ViewName;

		private TutorialTemplate TutorialTemplate;
		private TutorialStepTemplate ActiveStepTemplate;
		private readonly List<TutorialStepSubViewController> stepSubViewControllers = new List<TutorialStepSubViewController>();

		/// <summary>
		/// Index into TutorialTemplate.steps. It starts at the saved checkpoint and moves forward
		/// only, through GoToNextStep, SetNextStep and the GoFurtherBySteps special action.
		/// </summary>
		private int CurrentStepId;

		public void SetValues(String viewName, int currentStepId)
		{
			this.ViewName = viewName;
			this.CurrentStepId = currentStepId;
		}

		/// <summary>
		/// Empty override, so only StartNextTutorial reaches the popup teardown, through
		/// base.Destroy.
		/// </summary>
		public override void Destroy()
		{
		}

		protected override void OnEnabled()
		{
			base.OnEnabled();

			TutorialTemplate = UIView.GetComponent<TutorialTemplate>();
			// The checks short-circuit in order, and SetNextStep(true) sets ActiveStepTemplate,
			// which the code below needs. If any check fails, the tutorial is saved as done (-1)
			// and the next one is tried.
			if (!TutorialTemplate.enabled || !CheckStartConditions() || !SetNextStep(true))
			{
				StartNextTutorial();
				return;
			}

			// One sub view controller is made for each step that has a popup. Buttons placed in a
			// popup are then found by searching controllers named TutorialStepSubViewController.
			foreach (TutorialStepTemplate step in TutorialTemplate.steps)
			{
				UIView popupRoot = step.Popup;
				if (popupRoot != null)
				{
					TutorialStepSubViewController subViewController = ViewControllerFactory.CreateViewController<TutorialStepSubViewController>();
					subViewController.UIView = UIView.GetSubView(step.Popup.gameObject.GetComponent<UIElement>().ElementId);
					MechGuiService.RegisterSubViewController(subViewController);
					stepSubViewControllers.Add(subViewController);
				}
			}

			// The screen switch happens only here, for the step being resumed; later steps just
			// wait for their views to load.
			SwitchToCurrentStepView();
			EnableCurrentStepWhenReady();
		}

		private bool CheckStartConditions()
		{
			// Conditions are checked only on a fresh start at step 0, so a resumed tutorial skips
			// them. Every condition must hold, and the first one that fails rejects the start.
			if (CurrentStepId == 0 && TutorialTemplate.startConditions.Any())
			{
				foreach (TutorialStartCondition cond in TutorialTemplate.startConditions)
				{
					switch (cond.type)
					{
						case ConditionType.GoldAmmount:
							// Looks at the player's first ship, not the selected one. With
							// parameter 500 and 300 gold in storage, the tutorial does not start.
							if (GameContainer.Player.Ships.First().GoldInStorages < cond.ParameterInt())
							{
								return false;
							}

							break;
						case ConditionType.ShipLevel:
							// Needs an exact level match, so a ship above the level is rejected
							// too.
							if (GameContainer.Player.Ships.First().Template.Lvl != cond.ParameterInt())
							{
								return false;
							}

							break;
						case ConditionType.Platforms:
							// The parameter is a comma-separated list compared with the platform
							// name as it stands, with no trimming. With "X,Y", the platform "Y"
							// passes, but with "X, Y" it only matches " Y".
							string[] platforms = cond.parameter.Split(',');
							if (!platforms.Contains(GameContainer.Config.NetworkPlatform.ToString()))
							{
								return false;
							}

							break;
						default:
							throw new ArgumentOutOfRangeException("Cond: " + cond);
					}
				}
			}

			return true;
		}

		protected override void OnDisabled()
		{
			// Undoes EnableCurrentStep: drops the step sub view controllers and re-enables every
			// UI element it disabled.
			foreach (TutorialStepSubViewController subViewController in stepSubViewControllers)
			{
				MechGuiService.RemoveSubViewController(subViewController);
			}

			base.OnDisabled();

			MechGuiService.EnableAllUIElements();
		}

		private void SwitchToCurrentStepView()
		{
			// postLoad opens the step's extra popup once the target screen is ready. The Shop case
			// never calls it.
			Action postLoad = GetPopupActivationAction(ActiveStepTemplate.PopupView);
			switch (ActiveStepTemplate.View)
			{
				case TutorialView.MainMenu_Ship:
					MechGuiService.TryGetViewController<MainMenu2DUIController>().panelsController.SwitchShipMenu();
					MechGuiService.TryGetViewController<MainMenu2DUIController>().ExecuteWhenLoaded(delegate { postLoad(); });
					break;
				case TutorialView.MainMenu_ResearchCenter:
					MechGuiService.TryGetViewController<MainMenu2DUIController>().OnResearchCenterRequested();
					MechGuiService.TryGetViewController<MainMenu2DUIController>().ExecuteWhenLoaded(delegate { postLoad(); });
					break;
				case TutorialView.MainMenu:
					MechGuiService.TryGetViewController<MainMenu2DUIController>().ExecuteWhenLoaded(delegate { postLoad(); });
					break;
				case TutorialView.Shop:
					MechGuiService.TryGetViewController<MainMenu2DUIController>().OnShopRequested();
					break;
				case TutorialView.Hangar:
					MechScenesManager.SwitchToHangarScene(postLoad);
					break;
				case TutorialView.GalaxyMap:
					MechScenesManager.SwitchToGalacticWarScene(postLoad);
					break;
				case TutorialView.PvPBattle:
				case TutorialView.PvPBattleMechSelection:
				case TutorialView.ShopConfirm:
				case TutorialView.Shop_Parts:
					// These views cannot be navigated to when a tutorial resumes, so they are only
					// logged and no screen switch happens.
					Debug.LogError("Tutorial step: " + CurrentStepId + " can't be check point!");
					break;
				default:
					throw new ArgumentOutOfRangeException("View: " + ActiveStepTemplate.View);
			}
		}

		private Action GetPopupActivationAction(TutorialPopupView popupView)
		{
			switch (popupView)
			{
				case TutorialPopupView.None:
				case TutorialPopupView.PlanetView:
					// These popup views need nothing opened, so a no-op is returned.
					return delegate { };
				case TutorialPopupView.JoinedWar:
					return delegate { MechPopupService.DisplayJoinedWarPopup(); };
				default:
					throw new ArgumentOutOfRangeException("popupView: " + popupView);
			}
		}

		private void EnableCurrentStepWhenReady()
		{
			// GetPopupViewControllerName returns null when the step has no popup view, and then
			// only the main view is awaited.
			String vcName = ActiveStepTemplate.View.GetViewControllerName();
			String vcPopupName = ActiveStepTemplate.PopupView.GetPopupViewControllerName();

			Debug.LogWarning("Will enable next " + TutorialTemplate.key + " step when view: " + vcName + " is ready.");

			// A two-stage wait: first the step's view controller, then, if there is one, the
			// popup's controller, and only then EnableCurrentStep.
			MechGuiService.ExecuteWhenViewControllerLoaded(vcName, delegate
			{
				if (vcPopupName == null)
				{
					EnableCurrentStep();
				}
				else
				{
					Debug.Log("Will enable next " + TutorialTemplate.key + " step when view: " + vcPopupName + " is ready.");
					MechGuiService.ExecuteWhenViewControllerLoaded(vcPopupName, EnableCurrentStep);
				}
			});
		}

		private void EnableCurrentStep()
		{
			Debug.Log("Enabling step: " + CurrentStepId + " of tutorial: " + TutorialTemplate.key);

			// Order matters: show the popup, disable all UI, re-enable the step's listed elements.
			// Button registration then enables its own target button as well.
			EnableTutorialPopup(true);

			MechGuiService.DisableAllUIElements();
			MechGuiService.EnableUIElements(ActiveStepTemplate.EnabledElements);
			mechAnalyticsService.LogTutorial(TutorialTemplate.key.ToString(), CurrentStepId);

			// The second button is registered in addition to the chain below, so either button can
			// advance the step.
			if (ActiveStepTemplate.NextStepButton2.IsSet())
			{
				RegisterButton(ActiveStepTemplate.NextStepButton2);
			}

			// Only the first set trigger in this chain is used: the button, then the alpha check,
			// then the delay, then the battle end.
			if (ActiveStepTemplate.NextStepButton.IsSet())
			{
				RegisterButton(ActiveStepTemplate.NextStepButton);
			}
			else if (ActiveStepTemplate.NextStepAlpha.Enabled)
			{
				// Polls every 500, in the same unit as NextStepDelayMilis, until the panel alpha
				// reaches the step's target.
				taskManager.AddRepetableTask(new AlphaCheckerTask(ActiveStepTemplate, MechGuiService, this).Execute, 500);
			}
			else if (ActiveStepTemplate.NextStepDelayMilis > 0)
			{
				taskManager.AddTask(GoToNextStep, ActiveStepTemplate.NextStepDelayMilis);
			}
			else if (ActiveStepTemplate.NextStepWaitForBattleEnd)
			{
				// The listener removes itself on the first battle end, so each step registers it
				// once.
				ged.OnBattleFinished += new BattleFinishedListener(ged, battleTurnService, GoToNextStep).OnBattleFinished;
			}
			else
			{
				Debug.LogError("There is no way to continue tutorial from step: " + CurrentStepId);
			}
		}

		/// <summary>
		/// Maps the template's button action to a method. Exit ends this tutorial as done and moves
		/// on to the next one.
		/// </summary>
		private void RegisterButton(Template.Button button)
		{
			Action action;

			switch (button.Action)
			{
				case ButtonAction.GoToNextStep:
					action = GoToNextStep;
					break;
				case ButtonAction.GoToNextStepWithFbConnect:
					action = GoToNextStepWithFbConnect;
					break;
				case ButtonAction.Exit:
					action = StartNextTutorial;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			RegisterButton(button, action);
		}

		private void RegisterButton(Template.Button button, Action action)
		{
			String ButtonName = button.GetButtonName();
			// Localization decides where the handler is hooked. For the index-based cases, the
			// button name is a number that Convert.ToInt32 parses, and it throws on non-numeric
			// text.
			switch (button.Localization)
			{
				case ButtonLocalization.TutorialPopup:
				case ButtonLocalization.Interface:
					string vcName = "TutorialStepSubViewController";
					if (button.Localization == ButtonLocalization.Interface)
					{
						// Interface buttons live in the popup's view controller, or in the step
						// view's controller when there is no popup.
						vcName = ActiveStepTemplate.PopupView.GetPopupViewControllerName() ?? ActiveStepTemplate.View.GetViewControllerName();
					}

					int buttonsFound = 0;

					foreach (ViewController viewController in MechGuiService.GetViewControllers(vcName))
					{
						ViewController parentViewController = viewController;
						// Walks down the parent names one sub view at a time. A null at any level
						// drops that controller through the null-conditional operator.
						foreach (String parentName in button.GetParentNames())
						{
							parentViewController = parentViewController?.GetSubViewControllerByViewElement(parentName);
						}

						if (parentViewController != null && parentViewController.TryRegisterButtonHandler(ButtonName, delegate(UIElement a) { action(); }))
						{
							if (!parentViewController.TrySetElementEnabled(button.GetButtonName(), true))
							{
								Debug.LogWarning("Failed to set tutorial element button!!!");
							}

							buttonsFound++;
						}
					}

					// Exactly one match is expected. Any other count is only logged, and every
					// handler that was registered stays registered.
					if (buttonsFound != 1)
					{
						Debug.LogWarning("Found " + buttonsFound + " buttons (" + button.Name + ") for tutorial step: " + CurrentStepId + " - SHOULD BE 1 !!!");
					}

					break;
				case ButtonLocalization.GoldCollectorCollect:

					int idx = Convert.ToInt32(ButtonName);
					ShowCollectorTutorialArrow(idx, true);

					MainMenu2DUIController main = MechGuiService.TryGetViewController<MainMenu2DUIController>();
					GoldCollectorHud2DUIController collectorHudUi = main.GoldCollectorHud(idx);
					// Forces the collect icon to show so the player can tap it during the step.
					// The callback resets this.
					collectorHudUi.AlwaysDisplayCollectIcon = true;
					collectorHudUi.UpdateUI();

					if (collectorHudUi.TrySetElementEnabled("btn_collect", true))
					{
						// The wrapper removes itself after the first collection, so the action
						// runs once. The callback fetches the controller again rather than using
						// the captured one.
						collectorHudUi.OnCollectGold += new GoldCollectedWarpper(delegate
						{
							MainMenu2DUIController main2 = MechGuiService.TryGetViewController<MainMenu2DUIController>();
							GoldCollectorHud2DUIController collectorHudUi2 = main2.GoldCollectorHud(idx);
							collectorHudUi2.AlwaysDisplayCollectIcon = false;
							collectorHudUi2.UpdateUI();

							ShowCollectorTutorialArrow(idx, false);

							action();
						}, collectorHudUi).OnGoldCollected;
					}
					else
					{
						Debug.LogWarning("GoldCollectorCollect - Big Problem?!!!");
					}

					break;
				case ButtonLocalization.GoldCollectorIndex:

					int idx2 = Convert.ToInt32(ButtonName);
					ShowCollectorTutorialArrow(idx2, true);

					// The arrow stays visible until the collector at that index is clicked.
					mainMenuSceneController.RegisterOnCollectorClicked(idx2, delegate
					{
						ShowCollectorTutorialArrow(idx2, false);

						action();
					});

					break;
				case ButtonLocalization.GoldStorageIndex:
					int idx3 = Convert.ToInt32(ButtonName);
					ShowStorageTutorialArrow(idx3, true);

					mainMenuSceneController.RegisterOnStorageClicked(idx3, delegate
					{
						ShowStorageTutorialArrow(idx3, false);

						action();
					});

					break;
				case ButtonLocalization.HangarItemSelected:
					MechGuiService.TryGetViewController<Hangar2DUIController>().RegisterTutorialItemSelectListener(action);
					break;
				case ButtonLocalization.ResearchCenterLvlBuild:
					// The button name is the target research center level. If the center is
					// already at or above it, the step advances at once. Otherwise, with target 3
					// and the center at 2, it waits for an upgrade event on this building that
					// reaches level 3.
					int lvl = Convert.ToInt32(ButtonName);
					ResearchCenter rc = GameContainer.Player.SelectedShip.ResearchCenter;

					if (rc.Template.Lvl < lvl)
					{
						ged.OnBuildingUpgradeFinished += new BuildingLevelFinishedEventWrapper(ged, action, rc, lvl).OnBuildingFinished;
					}
					else
					{
						action();
					}

					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}


		private void ShowCollectorTutorialArrow(int idx, bool show)
		{
			MechGuiService.TryGetViewController<MainMenu2DUIController>().ShowCollectorTutorialArrow(idx, show);
		}

		private void ShowStorageTutorialArrow(int idx, bool show)
		{
			MechGuiService.TryGetViewController<MainMenu2DUIController>().ShowStorageTutorialArrow(idx, show);
		}

		private void GoToNextStepWithFbConnect()
		{
			// A successful connect goes to the next step. A failed one ends this tutorial as done
			// through StartNextTutorial.
			ged.OnFbConnectResult += new FacebookConnectListener(ged, GoToNextStep, StartNextTutorial).OnFacebookConnect;
			facebookService.ConnectWithFacebook();
		}

		private void GoToNextStep()
		{
			// The special action belongs to the step being left and uses that step's view name.
			HandleSpecialAction(ActiveStepTemplate.SpecialAction, ActiveStepTemplate.SpecialActionParameter, ActiveStepTemplate.View.GetViewControllerName());
			EnableTutorialPopup(false);

			// Added after any GoFurtherBySteps jump. With parameter 2 at step 4, the next step
			// tried is 7.
			CurrentStepId++;
			if (SetNextStep(false))
			{
				EnableCurrentStepWhenReady();

				// The new step id is saved only when the new step is a checkpoint, so a restart
				// resumes on a screen SwitchToCurrentStepView can reach.
				if (ActiveStepTemplate.CheckPoint)
				{
					TutorialService.SetTutorialStep(TutorialTemplate.key, CurrentStepId);
				}
			}
			else
			{
				StartNextTutorial();
			}
		}

		/// <summary>
		/// Moves CurrentStepId past the steps whose type says to skip them, which depends on
		/// whether this is a resume or a normal advance. It returns false once the index passes the
		/// last step.
		/// </summary>
		private bool SetNextStep(bool resume)
		{
			while (CurrentStepId < TutorialTemplate.steps.Count())
			{
				ActiveStepTemplate = TutorialTemplate.steps[CurrentStepId];
				if (ActiveStepTemplate.StepType.ShouldBeSkipped(resume))
				{
					CurrentStepId++;
				}
				else
				{
					return true;
				}
			}

			return false;
		}

		private void StartNextTutorial()
		{
			// Saving -1 marks the tutorial done before the service looks for another active
			// tutorial.
			TutorialService.SetTutorialStep(TutorialTemplate.key, -1);
			base.Destroy();
			TutorialService.TryEnableTutorial();
		}

		/// <summary>
		/// A one-shot listener that unsubscribes before calling back, so a connect result is
		/// handled once.
		/// </summary>
		private class FacebookConnectListener
		{
			private readonly GlobalEventDispatcher ged;
			private readonly Action onSuccess;
			private readonly Action onFailure;

			public FacebookConnectListener(GlobalEventDispatcher ged, Action onSuccess, Action onFailure)
			{
				this.ged = ged;
				this.onSuccess = onSuccess;
				this.onFailure = onFailure;
			}

			public void OnFacebookConnect(bool result)
			{
				ged.OnFbConnectResult -= OnFacebookConnect;

				if (result)
				{
					onSuccess();
				}
				else
				{
					onFailure();
				}
			}
		}

		private class BattleFinishedListener
		{
			private readonly GlobalEventDispatcher ged;
			private readonly PvPBattleTurnService battleTurnService;
			private readonly Action onBattleFinished;

			public BattleFinishedListener(GlobalEventDispatcher ged, PvPBattleTurnService battleTurnService, Action onBattleFinished)
			{
				this.ged = ged;
				this.battleTurnService = battleTurnService;
				this.onBattleFinished = onBattleFinished;
			}

			public void OnBattleFinished(BattleResult result, RewardInfo[] rewards, float grade)
			{
				ged.OnBattleFinished -= OnBattleFinished;
				// The battle is cleaned up before the tutorial moves on.
				battleTurnService.CleanupBattle(true);
				onBattleFinished();
			}
		}

		private class GoldCollectedWarpper
		{
			private readonly Action action;
			private readonly GoldCollectorHud2DUIController collectorHudUi;

			public GoldCollectedWarpper(Action action, GoldCollectorHud2DUIController collectorHudUi)
			{
				this.action = action;
				this.collectorHudUi = collectorHudUi;
			}

			public void OnGoldCollected()
			{
				collectorHudUi.OnCollectGold -= OnGoldCollected;
				action();
			}
		}

		private class BuildingLevelFinishedEventWrapper
		{
			private readonly GlobalEventDispatcher ged;
			private readonly Action action;
			private readonly Building building;
			private readonly int lvl;

			public BuildingLevelFinishedEventWrapper(GlobalEventDispatcher ged, Action action, Building building, int lvl)
			{
				this.action = action;
				this.ged = ged;
				this.building = building;
				this.lvl = lvl;
			}

			public void OnBuildingFinished(Building building)
			{
				// Events for other buildings, or for levels still below the target, are ignored,
				// and the listener stays subscribed until both match.
				if (this.building == building && building.CurrentTemplate.Lvl >= lvl)
				{
					ged.OnBuildingUpgradeFinished -= OnBuildingFinished;
					action();
				}
			}
		}

		private void EnableTutorialPopup(bool enable)
		{
			// Steps without a popup leave the GameObject state alone.
			if (ActiveStepTemplate.Popup != null)
			{
				ActiveStepTemplate.Popup.gameObject.SetActive(enable);
			}
		}

		/// <summary>
		/// The float parameter is cast to int for the NPC id and the step count. SetTimescale uses
		/// it as is, so 0.5 halves game speed.
		/// </summary>
		private void HandleSpecialAction(SpecialAction SpecialAction, float SpecialActionParameter, string viewControllerName)
		{
			switch (SpecialAction)
			{
				case SpecialAction.None:
					break;
				case SpecialAction.NpcFight:
					{
						// Clears the first controller with this view name before leaving the
						// screen. First throws if none is loaded.
						CleanUpCurrentViewController(viewControllerName);
						Ship ship = GameContainer.Player.SelectedShip;
						PvPBattleService.StartNpcBattle(ship.UniqueId, (int)SpecialActionParameter, null);
						break;
					}
				case SpecialAction.GoToMainMenu:
					CleanUpCurrentViewController(viewControllerName);
					MechScenesManager.SwitchToMainMenuScene();
					break;
				case SpecialAction.HideShopPanels:
					MechGuiService.DisablePanel<PartsShopPanelUI2DController>();
					MechGuiService.DisablePanel<ShopPanelUI2DController>();
					break;
				case SpecialAction.CloseActivePopup:
					MechPopupService.ActivePopup.Destroy();
					break;
				case SpecialAction.SetTimescale:
					Time.timeScale = SpecialActionParameter;
					break;
				case SpecialAction.GoFurtherBySteps:
					// Only adds to the index; the GoToNextStep that follows adds one more before
					// SetNextStep runs.
					CurrentStepId += (int)SpecialActionParameter;
					break;
				case SpecialAction.SilentlyJoinGw:
					GalacticWarService.JoinGalacticWar(true);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void CleanUpCurrentViewController(string viewControllerName)
		{
			ViewController viewController = MechGuiService.GetViewControllers(viewControllerName).First();
			viewController.ClearControllerState();
		}

		/// <summary>
		/// Polled by the task manager: returns false once it has advanced the tutorial, and true
		/// while the panel has not yet reached the target alpha.
		/// </summary>
		private class AlphaCheckerTask
		{
			private TutorialStepTemplate ActiveStepTemplate;
			private MechGuiService mechGuiService;
			private TutorialViewController tvc;

			private UIPanel uiPanel;
			private bool executed;

			public AlphaCheckerTask(TutorialStepTemplate ActiveStepTemplate, MechGuiService mechGuiService, TutorialViewController tvc)
			{
				this.ActiveStepTemplate = ActiveStepTemplate;
				this.mechGuiService = mechGuiService;
				this.tvc = tvc;
			}

			private void FindUiPanel()
			{
				// The panel is looked up until one is found, then cached for later polls.
				if (uiPanel != null)
				{
					return;
				}

				NextStepAlpha nextStepAlpha = ActiveStepTemplate.NextStepAlpha;
				String vcName = ActiveStepTemplate.PopupView.GetPopupViewControllerName() ?? ActiveStepTemplate.View.GetViewControllerName();

				foreach (ViewController viewController in mechGuiService.GetViewControllers(vcName))
				{
					ViewController parentViewController = viewController;
					if (nextStepAlpha.GetParentName() != null)
					{
						parentViewController = viewController.GetSubViewControllerByViewElement(nextStepAlpha.GetParentName());
					}

					if (parentViewController != null)
					{
						// If several controllers match, the last one found wins. First throws if
						// the named element is missing.
						uiPanel = parentViewController.UIView.TryGetElements(nextStepAlpha.GetName()).First().GetComponent<UIPanel>();
					}
				}
			}

			public bool Execute()
			{
				FindUiPanel();
				// A tolerance of 0.01: with a target of 1, an alpha of 0.995 counts as reached.
				if (uiPanel != null && Math.Abs(uiPanel.alpha - ActiveStepTemplate.NextStepAlpha.AlphaValue) < 0.01f)
				{
					tvc.GoToNextStep();
					return false;
				}

				return true;
			}
		}
	}
}
