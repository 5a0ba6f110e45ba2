/*
 * Places one planet's view on the galactic map, keeps its indicators current and draws connection
 * lines to its neighbours. The planet must be given through SetPlanet before the view is enabled,
 * because OnEnabled reads it to position the view under the map object found at PARENT_PATH.
 * Initialize subscribes to planet and ship change events, and both handlers lead into
 * UpdatePlanetInfo, which also runs on every enable. Clicks on the select button are passed to
 * OnPlanetClicked with the stored planet. UpdatePlanetInfo writes IsLandedPlanet, and the
 * ship-change handler reads it to tell when the landed highlight is out of date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UI.View;
using Toolbox.Util;
using Toolbox.DependencyInjection;
using Assets.Scripts.Mech.Model.Galaxy;
using Mech.GameData;
using Mech.UI.Views;
using Mech;

namespace Assets.Scripts.Mech.UI.Views.GalacticWar {

	public class PlanetViewController : DynamicViewController {

		[Inject]
		private GalacticWarService galacticWarService;
		[Inject]
		private GlobalEventDispatcher globalEventDispatcher;

		/// <summary>
		/// GameObject.Find looks this path up on every enable, so the map object must already exist
		/// by then; otherwise taking .transform of the result fails.
		/// </summary>
		private const string PARENT_PATH = "UI Root/Camera/GalacticWarUI2D(Clone)/GalacticMap/SlideableMap";
        private const string HIGHLIGHTED_LINE_PATH = "UI/ViewPrefabs/GalacticWar/ConflictConnectionLine";
		private const string NORMAL_LINE_PATH = "UI/ViewPrefabs/GalacticWar/NormalConnectionLine";
		/// <summary>
		/// The placeholders are the line kind ("Normal" or "Conflict"), the source planet id and
		/// the destination planet id.
		/// </summary>
		private const string LINE_OBJECT_NAME = "PlanetConnection_{0}_Source-{1}_Destination{2}";
		private const string PLANET_OBJECT_NAME = "Planet_{0}";
        private const float STATIC_LINE_ROTATION = 90f;

		/// <summary>
		/// Half of each size (125 and 50, by integer division) is subtracted from planet
		/// coordinates so that the map centre becomes local position zero.
		/// </summary>
		private const int MAP_SIZE_X = 250;
		private const int MAP_SIZE_Y = 100;
		private const float POSITION_MULTIPLIER = 1f;
		private const float LINE_SCALE_MULTIPLIER = 1f;

		private List<GameObject> PlanetConnections = new List<GameObject>();

		private Planet planet;

		/// <summary>
		/// True when the selected ship's current planet is this planet, as of the last
		/// UpdatePlanetInfo call.
		/// </summary>
		private bool IsLandedPlanet = false;

		private Vector3? baseLocalScale;
		
		public Action<Planet> OnPlanetClicked;

		public PlanetViewController() {

		}

		public override string ViewFilePath
		{
			get {
				return "GalacticWar/Planet";
			}
		}
		
		public void SetPlanet( Planet planet ) {
			this.planet = planet;
		}
		
		public override void Initialize() {
			base.Initialize();
            
			// A planet update is applied only while this view is enabled and the changed planet
			// has the same id as the one shown here.
			globalEventDispatcher.OnPlanetChanged += delegate(Planet planetChanged) {
				if(this.IsEnabled && planetChanged.PlanetId == planet.PlanetId){
					Debug.Log("Received Planet Update - Updating PlanetView For Planet: " + planet.PlanetId);
					UpdatePlanetInfo( );
				}
			};

			globalEventDispatcher.OnShipChanged += delegate(global::Mech.Model.Ship.Ship ship){
				// A refresh is needed in two cases: while enabled, the view shows the ship as
				// landed here but the ship has moved elsewhere, or the view does not show it as
				// landed but the ship's current planet is now this one.
				if(( this.IsEnabled && IsLandedPlanet && GameContainer.Player.SelectedShip.CurrentPlanetId != planet.PlanetId) || 
				   ( !IsLandedPlanet && GameContainer.Player.SelectedShip.CurrentPlanetId == planet.PlanetId )) {
					Debug.Log("Received Ship Update - Updating PlanetView For Planet: " + planet.PlanetId);
					UpdatePlanetInfo();
				}
			};
		}

		protected override void OnEnabled() {
			base.OnEnabled();

			Vector3 translatedPosition = CreateTranslatedPosition(planet);
      		Transform parent = GameObject.Find(PARENT_PATH).transform;

			// The view takes the map's layer as well as its parent, so it is drawn and filtered
			// the same way as the map it sits on.
			UIView.gameObject.layer = parent.gameObject.layer;
			UIView.gameObject.transform.parent = parent;
			// Scaling uses the scale remembered on first enable, so enabling the view again keeps the
			// same size.
			if(baseLocalScale == null) {
				baseLocalScale = UIView.gameObject.transform.localScale;
			}
			// The view is shown at a fifth of the remembered scale.
			UIView.gameObject.transform.localScale = baseLocalScale.Value * 0.2f;
			UIView.gameObject.transform.localPosition = translatedPosition;
			UIView.gameObject.name =  string.Format(PLANET_OBJECT_NAME, planet.PlanetId);

			UpdatePlanetInfo( );
			// The lines use the same translated position as the view, so each line starts from the
			// planet's centre on the map.
			DrawPlanetLines(parent, translatedPosition);

			UIView.SetButtonHandler(PlanetViewElement.btn_select_planet, (buttonSelected) => {
				OnSelectPlanet(buttonSelected);
			}, 0);
		}

        private void OnSelectPlanet(UIElement buttonSelected) {
            
			Debug.Log("Selecting planet: " +  (OnPlanetClicked == null));
			if(OnPlanetClicked != null) {
				OnPlanetClicked(planet);
			}
        }

		/// <summary>
		/// Returns without changes until both a planet and a view exist, so early events cannot
		/// touch a missing view.
		/// </summary>
		private void UpdatePlanetInfo() {
			if(planet == null || UIView == null) {
				return;
			}

			IsLandedPlanet = planet.PlanetId == GameContainer.Player.SelectedShip.CurrentPlanetId;

			// A planet owned by FACTION_A gets the blue sprites, and any other owner gets the red
			// ones.
			UIView.SetSprite(PlanetViewElement.sprt_planet_ownership_status, 
					(planet.OwnedBy == global::Mech.Model.Galaxy.Faction.FACTION_A) ? "blue_planet_indicator" : "red_planet_indicator", false);
			UIView.SetSprite(PlanetViewElement.sprt_planet_image, 
					(planet.OwnedBy == global::Mech.Model.Galaxy.Faction.FACTION_A) ? "blue_planet_dot" : "red_planet_dot", false);

			UIView.SetElementActive(PlanetViewElement.grp_base_planet_info, planet.Hq);
			UIView.SetElementActive(PlanetViewElement.sprt_selected_planet_highlight, IsLandedPlanet);

			UIView.SetLabel(PlanetViewElement.lbl_planet_name, new object[] { planet.GetName() });
			// The remaining time is EndTime minus the current server time, formatted as days,
			// hours, minutes and seconds.
			UIView.SetLabel(PlanetViewElement.lbl_time_left, new object[] { global::Mech.Util.StringUtil.FormatDHMS(planet.EndTime - MilaDex.Toolbox.Util.DateUtil.ServerTime.GetServerTime(), false) });

			if(planet.Status == global::Mech.Model.Galaxy.GalacticPlanetsStatus.IN_CONFLICT) {
				global::Mech.Model.Galaxy.Faction currentPlayerFaction = GameContainer.Player.GalacticWar.Side;

	            UIView.SetElementActive(PlanetViewElement.grp_planet_in_conflict_info, true);
	            UIView.SetSprite(PlanetViewElement.sprt_planet_war_status, 
	            	(currentPlayerFaction == global::Mech.Model.Galaxy.Faction.FACTION_A) ? "blue_planet_hud" : "red_planet_hud", false);

				float playerFactionPoints, enemyFactionPoints;
				string playerFactionColorScheme, enemyFactionColorScheme;

				// The bar named for faction A always shows the player's own side and the other bar
				// shows the enemy, whichever faction the player is on.
				if(currentPlayerFaction == global::Mech.Model.Galaxy.Faction.FACTION_A) {
					playerFactionPoints = planet.FactionAPoints;
					enemyFactionPoints = planet.FactionBPoints;
					playerFactionColorScheme = "FACTION_A_FG";
					enemyFactionColorScheme = "FACTION_B_FG";

				} else {
					playerFactionPoints = planet.FactionBPoints;
					enemyFactionPoints = planet.FactionAPoints;
					playerFactionColorScheme = "FACTION_B_FG";
					enemyFactionColorScheme = "FACTION_A_FG";
				}

				// Each bar is a fraction of the points needed to conquer; for example, 300 points
				// of 1000 required gives 0.3.
				UIView.SetValue(PlanetViewElement.prg_faction_a, playerFactionPoints/planet.RequiredPointsToConquer);
				UIView.SetValue(PlanetViewElement.prg_faction_b, enemyFactionPoints/planet.RequiredPointsToConquer);

				UIView.SetSpriteColorScheme(PlanetViewElement.sprite_faction_a, playerFactionColorScheme);
				UIView.SetSpriteColorScheme(PlanetViewElement.sprite_faction_b, enemyFactionColorScheme);

			} else {

				UIView.SetElementActive(PlanetViewElement.grp_planet_in_conflict_info, false);
			}
		}

		private Vector3 CreateTranslatedPosition(Planet planet) {
		
			float mapTransition = 1f;

			// The x axis is mirrored for FACTION_B players. A player whose GalacticWar is null
			// gets the unmirrored map.
			if(GameContainer.Player.GalacticWar != null && 
				GameContainer.Player.GalacticWar.Side == global::Mech.Model.Galaxy.Faction.FACTION_B) {
				mapTransition = -1f;
           	}

			// Example: a planet at (200, 30) maps to (75, -20), or to (-75, -20) for a FACTION_B
			// player.
			return new Vector3( ((planet.PlanetPosition.x - MAP_SIZE_X/2 ) * POSITION_MULTIPLIER ) * mapTransition, 
					(planet.PlanetPosition.y - MAP_SIZE_Y/2 ) * POSITION_MULTIPLIER );
		}

		private void DrawPlanetLines(Transform parent, Vector3 planetTranslatedPosition) {
			
			foreach(Planet connectedPlanet in planet.ConnectedPlanets) {
				Vector3 connectedPlanetTranslatedPosition = CreateTranslatedPosition(connectedPlanet);

				// Example: this planet at (0, 0) and a neighbour at (10, 0) give midpoint (5, 0)
				// and distance 10.
				Vector3 midpoint = (planetTranslatedPosition + connectedPlanetTranslatedPosition) * 0.5f;
				float distance = Vector3.Distance(connectedPlanetTranslatedPosition, planetTranslatedPosition);

				Vector3 direction = planetTranslatedPosition - connectedPlanetTranslatedPosition;
				float angle = Mathf.Atan2(direction.y,direction.x);
				// The direction points from the neighbour to this planet, and the extra 90 degrees
				// turns the line's local Y axis along the segment. In the example, Atan2(0, -10)
				// gives 180 degrees, so the line is rotated to 270.
				float zRotation = Mathf.Rad2Deg * angle + STATIC_LINE_ROTATION;

				// The line is set up inside the instantiation callback. midpoint, distance and
				// zRotation are declared in the loop body, so each callback receives its own
				// values.
				PrefabUtil.Instantiate<GameObject>(NORMAL_LINE_PATH, (line) => {
					SetupLine(line, string.Format(LINE_OBJECT_NAME, "Normal", planet.PlanetId, connectedPlanet.PlanetId),
						parent, midpoint, distance, zRotation);
				});

				// A conflict line is added over the normal one only when the two planets have
				// different owners and both are IN_CONFLICT.
				if(planet.OwnedBy != connectedPlanet.OwnedBy && 
					planet.Status == global::Mech.Model.Galaxy.GalacticPlanetsStatus.IN_CONFLICT &&
					connectedPlanet.Status == global::Mech.Model.Galaxy.GalacticPlanetsStatus.IN_CONFLICT) {
					
					PrefabUtil.Instantiate<GameObject>(HIGHLIGHTED_LINE_PATH, (line) => {
						SetupLine(line, string.Format(LINE_OBJECT_NAME, "Conflict", planet.PlanetId, connectedPlanet.PlanetId),
							parent, midpoint, distance, zRotation);
					});
				}	
			}
		}

		private void SetupLine(GameObject line, string name, Transform parent, Vector3 center,
					float distance, float zRotation ) {
			line.name = name;
			line.transform.parent = parent;
			line.transform.localPosition = center;

			// Only the Y scale is changed, so the line's length equals the distance and its
			// thickness is unchanged. Position is set in the parent's local space, but rotation is
			// set in world space.
			var scale = line.transform.localScale;
			scale.y = distance;
			line.transform.localScale = scale;
			line.transform.rotation = Quaternion.Euler(0, 0, zRotation);
		}
		
	}
}
