/*
 * Shows the detail panel for a galactic-war planet that is in conflict, and sends the player's
 * land or battle choice to the galactic war service. SetSelectedPlanet fills the panel and starts
 * a repeating countdown task. OnTick keeps refreshing the faction progress and leaves the panel
 * once the planet is no longer in conflict. GoBackToMap clears the selected planet, which also
 * ends the countdown's work, and then raises OnLeavePlanetInfo. OnEnabled has to run before
 * SetSelectedPlanet, because it fetches the PlanetImageContainer that SetSelectedPlanet indexes
 * into. OnEnabled also subscribes to ship and tick events, and OnDisabled removes those
 * subscriptions.
 */
using Assets.Scripts.Mech.Model.Galaxy;
using MilaDex.Toolbox.Util;
using Mech;
using Mech.Analytics;
using Mech.Config;
using Mech.GameData;
using Mech.Model.Galaxy;
using Mech.Model.Helpers;
using Mech.Model.Ship;
using Mech.SceneControllers;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.UI.Views.Leaderboard;
using Mech.UI.Views.Misc.Help;
using ToolboxScripts.UI;
using Mech.Util;
using System;
using Toolbox.DependencyInjection;
using Toolbox.Util;
using UI.View;
using UnityEngine;
namespace Mech.UI.Views.GalacticWar
{
	public class PlanetInfoViewController : SubViewController
	{
		[Toolbox.DependencyInjection.Inject]
		private MechAnalyticsService mechAnalyticsService;
		[Toolbox.DependencyInjection.Inject]
		private GalacticWarService galacticWarService;
		[Toolbox.DependencyInjection.Inject]
		private GlobalEventDispatcher globalEventDispatcher;
		[Toolbox.DependencyInjection.Inject]
		private Toolbox.Util.TaskManager taskManager;
		[Toolbox.DependencyInjection.Inject]
		private MechPopupService mechPopupService;
		[Toolbox.DependencyInjection.Inject]
		private StaticDataLoader staticDataLoader;
		[Toolbox.DependencyInjection.Inject]
		private MechScenesManager mechScenesManager;
		private Planet selectedPlanet;
		/// <summary>
		/// Set just before a landing request, so that the next ship change seen while enabled is
		/// treated as the landing result.
		/// </summary>
		private bool landingOnAPlanet;
		public Action OnLeavePlanetInfo;
		private PlanetImageContainer planetImageContainer;
		public PlanetInfoViewController()
		{
		}
		protected override void OnEnabled()
		{
			this.UIView.SetButtonHandler(PlanetInfoViewElement.btn_planet_action, delegate(UIElement a)
			{
				this.OnClickPlanetAction();
			}, 0).SetButtonHandler(PlanetInfoViewElement.btn_rankings, delegate(UIElement a)
			{
				this.mechPopupService.DisplayLeaderboard(LeaderboardType.PLANET, this.selectedPlanet.PlanetId);
			}, 0).SetButtonHandler(PlanetInfoViewElement.btn_planet_rewards, delegate(UIElement a)
			{
				this.mechPopupService.DisplayPlanetRewardsInfoPopup();
			}, 0).SetButtonHandler(PlanetInfoViewElement.btn_home, delegate(UIElement a)
			{
				this.GoBackToMap();
				this.mechScenesManager.SwitchToMainMenuScene(null);
			}, 0).SetButtonHandler(PlanetInfoViewElement.btn_back, delegate(UIElement a)
			{
				this.GoBackToMap();
			}, 0);
			this.UIView.SetButtonHandler(PlanetInfoViewElement.btn_help_planet, delegate(UIElement element)
			{
				mechPopupService.DisplayHelpPopup(HelpType.PLANET);
			}, 0);
			// The subscriptions here are matched by the removals in OnDisabled. A new Action over
			// the same instance method compares equal, so removing it detaches the handler that
			// was added.
			this.globalEventDispatcher.OnShipChanged += new Action<Ship>(this.OnShipUpdated);
			this.globalEventDispatcher.OnTick += new Action(this.OnTick);
			this.planetImageContainer = this.UIView.GetComponent<PlanetImageContainer>();
		}
		protected override void OnDisabled()
		{
			this.globalEventDispatcher.OnShipChanged -= new Action<Ship>(this.OnShipUpdated);
			this.globalEventDispatcher.OnTick -= new Action(this.OnTick);
		}
		private void OnTick()
		{
			if (this.selectedPlanet != null)
			{
				this.UpdatePlanetProgress(this.selectedPlanet);
				// Any status other than IN_CONFLICT sends the player back to the map, because this
				// panel only shows planets in conflict.
				if (this.selectedPlanet.Status != GalacticPlanetsStatus.IN_CONFLICT)
				{
					this.GoBackToMap();
				}
			}
		}
		internal void GoBackToMap()
		{
			this.selectedPlanet = null;
			if (this.OnLeavePlanetInfo != null)
			{
				this.OnLeavePlanetInfo();
			}
		}
		private void OnShipUpdated(Ship ship)
		{
			if (base.IsEnabled && this.landingOnAPlanet)
			{
				this.landingOnAPlanet = false;
				// A ship that still has no current planet after a landing request means the
				// landing did not happen, so the player is told with a popup.
				if (ship.CurrentPlanet == null)
				{
					this.mechPopupService.DisplayInformationPoup(new LocalizedMessage(LocalizedString.CANT_LAND_ON_PLANET_0, new object[]
					{
						this.selectedPlanet.GetName()
					}), true);
				}
			}
		}
		private void OnClickPlanetAction()
		{
			// The ship's fuel must be at least the configured MECH_FIGHT_COST_FUEL; if it has
			// less, only the refuel popup is shown.
			if (GameContainer.Player.SelectedShip.Fuel < GameContainer.ClientConfig.Get<int>(ClientConfigKey.MECH_FIGHT_COST_FUEL))
			{
				this.mechPopupService.DisplayRefuelPopup(true);
			}
			else
			{
				// When the ship is already on the selected planet the action starts a battle;
				// otherwise it requests a landing there.
				if (this.selectedPlanet.PlanetId == GameContainer.Player.SelectedShip.CurrentPlanetId)
				{
					this.GoBackToMap();
					this.galacticWarService.Battle(GameContainer.Player.SelectedShip.UniqueId);
				}
				else
				{
					this.landingOnAPlanet = true;
					// The landing request and the analytics call both read selectedPlanet, so they
					// must run before GoBackToMap sets it to null.
					this.galacticWarService.LandOnPlanet(GameContainer.Player.SelectedShip.UniqueId, this.selectedPlanet.PlanetId);
					this.mechAnalyticsService.LogLandOnPlanet(this.GetPlayerFactionPointsDifference());
					this.GoBackToMap();
				}
			}
		}
		public void SetSelectedPlanet(Planet selectedPlanet)
		{
			UnityEngine.Debug.Log("Clicked Planet: : " + selectedPlanet.PlanetId + " status: " + selectedPlanet.Status);
			// Planets that are not IN_CONFLICT are ignored and leave the panel as it was.
			if (selectedPlanet.Status == GalacticPlanetsStatus.IN_CONFLICT)
			{
				this.selectedPlanet = selectedPlanet;
				this.mechAnalyticsService.LogViewPlanet(this.GetPlayerFactionPointsDifference());
				// OWNED is shown when the planet's owner is the player's side, and
				// CONFLICTED_ABBREV is shown for any other owner.
				LocalizedString ownershipString = (selectedPlanet.OwnedBy == GameContainer.Player.GalacticWar.Side) ? LocalizedString.OWNED : LocalizedString.CONFLICTED_ABBREV;
				this.UIView.SetLabel(PlanetInfoViewElement.lbl_planet_details, new LocalizedMessage(LocalizedString.ATTACKING, new object[]
				{
					"hi",
					0,
					20
				}));
				// The description key is built from the environment id; for example, id 3 gives
				// PLANET_DESC_ENV_3. Enum.Parse throws if LocalizedString has no member with that
				// name.
				LocalizedString descriptionString = (LocalizedString)Enum.Parse(typeof(LocalizedString), string.Format("PLANET_DESC_ENV_{0}", selectedPlanet.Template.EnvironmentId));
				// Both image arrays are indexed by id minus 1, so template ids start at 1 and must
				// not exceed the array length.
				Texture2D texture = this.planetImageContainer.PlanetInfoImages[selectedPlanet.Template.PlanetInfoPictureId - 1];
				Texture2D diffuseTexture = this.planetImageContainer.PlanetEnviornmentImages[selectedPlanet.Template.EnvironmentId - 1];
				this.UIView.SetTexture(PlanetInfoViewElement.img_planet_info, texture);
				this.UIView.GetElements(PlanetInfoViewElement.obj_planet)[0].renderer.material.mainTexture = diffuseTexture;
				this.UIView.SetLabel(PlanetInfoViewElement.lbl_planet_name, new object[]
				{
					selectedPlanet.GetName()
				}).SetLabel(PlanetInfoViewElement.lbl_planet_details, descriptionString, new object[0]).SetLabel(PlanetInfoViewElement.lbl_planet_ownership_status, ownershipString, new object[0]);
				this.UIView.SetLabel(PlanetInfoViewElement.lbl_faction_points_to_take_over, new object[]
				{
					selectedPlanet.RequiredPointsToConquer
				});
				this.UpdatePlanetProgress(selectedPlanet);
				// The countdown label is refreshed by a repeating task, with 1000 passed as its
				// interval.
				this.taskManager.AddRepetableTask(new Func<bool>(this.UpdateConflictEndsTask), 1000L, true);
			}
		}
		private void UpdatePlanetProgress(Planet selectedPlanet)
		{
			Faction faction = GalaxyWarDataHelper.GetCurrentPlayerFaction();
			// A player with no faction (NONE) is shown as FACTION_A so the bars still get a colour
			// layout.
			if (faction == Faction.NONE)
			{
				faction = Faction.FACTION_A;
			}
			if (faction != Faction.FACTION_A)
			{
				if (faction == Faction.FACTION_B)
				{
					this.UIView.SetSpriteColorScheme(PlanetInfoViewElement.sprite_faction_left_bg, "FACTION_B_BG");
					this.UIView.SetSpriteColorScheme(PlanetInfoViewElement.sprite_faction_left_fg, "FACTION_B_FG");
					this.UIView.SetSpriteColorScheme(PlanetInfoViewElement.sprite_faction_right_bg, "FACTION_A_BG");
					this.UIView.SetSpriteColorScheme(PlanetInfoViewElement.sprite_faction_right_fg, "FACTION_A_FG");
				}
			}
			else
			{
				this.UIView.SetSpriteColorScheme(PlanetInfoViewElement.sprite_faction_left_bg, "FACTION_A_BG");
				this.UIView.SetSpriteColorScheme(PlanetInfoViewElement.sprite_faction_left_fg, "FACTION_A_FG");
				this.UIView.SetSpriteColorScheme(PlanetInfoViewElement.sprite_faction_right_bg, "FACTION_B_BG");
				this.UIView.SetSpriteColorScheme(PlanetInfoViewElement.sprite_faction_right_fg, "FACTION_B_FG");
			}
			// The player's side always fills the left bar and the enemy the right. For example, a
			// FACTION_B player with A=400, B=250 and 1000 required gets a left value of 0.25 and a
			// right value of 0.4.
			float leftPoints = (faction != Faction.FACTION_A) ? selectedPlanet.FactionBPoints : selectedPlanet.FactionAPoints;
			float rightPoints = (faction != Faction.FACTION_B) ? selectedPlanet.FactionBPoints : selectedPlanet.FactionAPoints;
			float leftProgress = leftPoints / selectedPlanet.RequiredPointsToConquer;
			float rightProgress = rightPoints / selectedPlanet.RequiredPointsToConquer;
			this.UIView.SetValue(PlanetInfoViewElement.pb_faction_left, leftProgress);
			this.UIView.SetValue(PlanetInfoViewElement.pb_faction_right, rightProgress);
			this.UIView.SetLabel(PlanetInfoViewElement.lbl_left_points, new object[]
			{
				leftPoints
			});
			this.UIView.SetLabel(PlanetInfoViewElement.lbl_right_points, new object[]
			{
				rightPoints
			});
		}
		/// <summary>
		/// Returns whether a planet is still selected, and this is the value handed back to the
		/// task manager on each run. The label is only updated while that is true.
		/// </summary>
		private bool UpdateConflictEndsTask()
		{
			bool result = this.selectedPlanet != null;
			if (result)
			{
				this.UIView.SetLabel(PlanetInfoViewElement.lbl_planet_time_left, LocalizedString.CONFLICT_ENDS_IN_0, new object[]
				{
					global::Mech.Util.StringUtil.FormatDHMS(this.selectedPlanet.EndTime - MilaDex.Toolbox.Util.DateUtil.ServerTime.GetServerTime(), false)
				});
			}
			return result;
		}
		private float GetPlayerFactionPointsDifference()
		{
			// Gives the player's side's points minus the other side's, so a positive value means
			// the player leads. For example, on FACTION_A with A=600 and B=450 it returns 150. Any
			// side other than FACTION_A is counted as FACTION_B.
			return (GameContainer.Player.GalacticWar.Side != Faction.FACTION_A) ? (this.selectedPlanet.FactionBPoints - this.selectedPlanet.FactionAPoints) : (this.selectedPlanet.FactionAPoints - this.selectedPlanet.FactionBPoints);
		}
	}
}
