/*
 * Shows the current planet battle as the player's faction against the opposing faction, with
 * progress bars, icons and points. On enable, SetupBarSettings fixes colour schemes and caches
 * icon names for the player's faction once. Then each dispatcher tick redraws bars, icons and
 * point labels, but only while a galactic war is running and the player is on a planet. The tick
 * handler is removed on disable.
 */
using Mech.GameData;
using Mech.Model.Galaxy;
using Mech.Model.Helpers;
using Toolbox.DependencyInjection;
using UI.View;

namespace Mech.UI.Views.Common
{
	public class PlanetStatus2DUIController : SubViewController
    { 
        [Inject]
		private GlobalEventDispatcher globalEventDispatcher;

		/// <summary>
		/// Foreground scheme names for the player and the opposing faction, filled by
		/// SetupBarSettings on each enable.
		/// </summary>
		public string PlayerColor;
		public string EnemyColor;
		/// <summary>
		/// Icon names cached on enable and reused on every tick instead of being looked up again.
		/// </summary>
		public string leftFactionIcon;
		public string rightFactionIcon;

		protected override void OnEnabled()
        {
            base.OnEnabled();
            globalEventDispatcher.OnTick += UpdateGalacticWarUI;
            SetupBarSettings();
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            globalEventDispatcher.OnTick -= UpdateGalacticWarUI;
        }

		private void SetupBarSettings()
		{
			Faction faction = GalaxyWarDataHelper.GetCurrentPlayerFaction();

			leftFactionIcon = FactionMethods.GetFactionIcon(faction);
			rightFactionIcon = FactionMethods.GetFactionIcon(faction.GetOther());

			// Faction A puts the A schemes on the left and the B schemes on the right, and faction
			// B mirrors that; any other value leaves the sprites untouched and both colour fields
			// unchanged.
			switch(faction)
			{
				case Faction.FACTION_A:
				{
					UIView.SetSpriteColorScheme(PlanetWarStatus2DUIElement.sprite_faction_left_bg, "FACTION_A_BG");
					UIView.SetSpriteColorScheme(PlanetWarStatus2DUIElement.sprite_faction_left_fg, "FACTION_A_FG");
					UIView.SetSpriteColorScheme(PlanetWarStatus2DUIElement.sprite_faction_right_bg, "FACTION_B_BG");
					UIView.SetSpriteColorScheme(PlanetWarStatus2DUIElement.sprite_faction_right_fg, "FACTION_B_FG");
					PlayerColor = "FACTION_A_FG";
					EnemyColor = "FACTION_B_FG";
					break;
				}
				case Faction.FACTION_B:
				{
					UIView.SetSpriteColorScheme(PlanetWarStatus2DUIElement.sprite_faction_left_bg, "FACTION_B_BG");
					UIView.SetSpriteColorScheme(PlanetWarStatus2DUIElement.sprite_faction_left_fg, "FACTION_B_FG");
					UIView.SetSpriteColorScheme(PlanetWarStatus2DUIElement.sprite_faction_right_bg, "FACTION_A_BG");
					UIView.SetSpriteColorScheme(PlanetWarStatus2DUIElement.sprite_faction_right_fg, "FACTION_A_FG");
					PlayerColor = "FACTION_B_FG";
					EnemyColor = "FACTION_A_FG";
					break;
				}
			}
		}

        private void UpdateGalacticWarUI()
        {
            // Both checks run on every tick, so leaving the planet or the war freezes the bars at
            // their last values.
            if (GalaxyWarDataHelper.IsInGalacticWar() && GalaxyWarDataHelper.IsOnPlanet())
            {
                UpdatePlanetStatusUI();
			}
        }

        private void UpdatePlanetStatusUI()
        {
			// Progress and points come straight from GalaxyWarDataHelper on each tick; this
			// controller keeps no copy of them.
			UIView.SetValue(PlanetWarStatus2DUIElement.pb_faction_left, GalaxyWarDataHelper.GetCurrentPlayerFactionProgress());
			UIView.SetValue(PlanetWarStatus2DUIElement.pb_faction_right, GalaxyWarDataHelper.GetOtherFactionProgress());

			UIView.SetSprite(PlanetWarStatus2DUIElement.faction_icon_left, leftFactionIcon, false);
			UIView.SetSprite(PlanetWarStatus2DUIElement.faction_icon_right, rightFactionIcon, false);

			UIView.SetLabel(PlanetWarStatus2DUIElement.lbl_allies_points, GalaxyWarDataHelper.GetCurrentPlayerFactionPoints());
			UIView.SetLabel(PlanetWarStatus2DUIElement.lbl_enemies_points, GalaxyWarDataHelper.GetOtherFactionPoints());
        }
    }
}
