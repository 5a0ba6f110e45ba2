/*
 * Shows a two-sided galactic war summary with the player's faction on the left and the opposing
 * faction on the right, each with an icon, colours, a controlled-planet count and a bar. UpdateUI
 * redraws everything from GalaxyWarDataHelper and hides the whole panel when no galactic war is
 * running. It runs once on enable and again whenever the dispatcher raises OnPlanetChanged. The
 * handler is added on enable and removed on disable, so a hidden panel gets no redraws.
 */
using Mech.GameData;
using Mech.Model.Galaxy;
using Mech.Model.Helpers;
using Toolbox.DependencyInjection;
using UI.View;

namespace Mech.UI.Views.Common
{
	public class GalaxyWarStatus2DUIController : SubViewController
	{
		[Inject]
		private GlobalEventDispatcher ged;

		protected override void OnEnabled()
		{
			base.OnEnabled();
			UpdateUI();
			ged.OnPlanetChanged += OnPlanetChanged;
		}

		protected override void OnDisabled()
		{
			base.OnDisabled();
			ged.OnPlanetChanged -= OnPlanetChanged;
		}

		private void OnPlanetChanged(Assets.Scripts.Mech.Model.Galaxy.Planet planet)
		{
			UpdateUI();
		}

		private void UpdateUI()
		{
			// Visibility is set first and the rest is skipped when false, so the hidden panel
			// keeps whatever values it last showed.
			bool isVisible = GalaxyWarDataHelper.IsInGalacticWar();
			UIView.ShowElement(GalaxyWarStatus2DUIElement.grp_whole_panel, isVisible);
			if (isVisible)
			{
				var factionLeft = GalaxyWarDataHelper.GetCurrentPlayerFaction();
				// The right side is always the faction returned by GetOther, so the two halves
				// never show the same faction.
				var factionRight = factionLeft.GetOther();

				UpdateLeftFactionUI(factionLeft);
				UpdateRightFactionUI(factionRight);

				int factionLeftPoints = GalaxyWarDataHelper.GetFactionPlanets(factionLeft);
				int factionRightPoints = GalaxyWarDataHelper.GetFactionPlanets(factionRight);

				UIView.SetValue(GalaxyWarStatus2DUIElement.lbl_allies_controlled_planets, factionLeftPoints);
				UIView.SetValue(GalaxyWarStatus2DUIElement.lbl_enemies_controlled_planets, factionRightPoints);

				// Each bar is the side's planet count divided by half the total, so an even split
				// gives 1 on both bars; with 3 and 1 planets, maxPoints is 2 and the bars get 1.5
				// and 0.5.
				int totalPoints = factionLeftPoints + factionRightPoints;
				float maxPoints = totalPoints / 2f;
				UIView.SetValue(GalaxyWarStatus2DUIElement.pb_faction_left, factionLeftPoints / maxPoints);
				UIView.SetValue(GalaxyWarStatus2DUIElement.pb_faction_right, factionRightPoints / maxPoints);
			}
		}

		private void UpdateLeftFactionUI(Faction faction)
		{
			string factionColor = GetFactionColor(faction);
			// The background sprite takes the opposing faction's foreground scheme, so each side
			// is drawn against the other side's colour.
			string otherFactionColor = GetOtherFactionColor(faction);
			string iconName = faction.GetFactionIcon();
			bool isTransparent = false;

			UIView.SetSprite(GalaxyWarStatus2DUIElement.faction_icon_left, iconName, isTransparent);
			UIView.SetSpriteColorScheme(GalaxyWarStatus2DUIElement.sprite_faction_left_fg, factionColor);
			UIView.SetSpriteColorScheme(GalaxyWarStatus2DUIElement.sprite_faction_left_bg, otherFactionColor);
			UIView.SetLabelColorScheme(GalaxyWarStatus2DUIElement.lbl_allies, factionColor);
		}

		private void UpdateRightFactionUI(Faction faction)
		{
			string factionColor = GetFactionColor(faction);
			string otherFactionColor = GetOtherFactionColor(faction);
			string iconName = faction.GetFactionIcon();
			bool isTransparent = false;

			UIView.SetSprite(GalaxyWarStatus2DUIElement.faction_icon_right, iconName, isTransparent);
			UIView.SetSpriteColorScheme(GalaxyWarStatus2DUIElement.sprite_faction_right_fg, factionColor);
			UIView.SetSpriteColorScheme(GalaxyWarStatus2DUIElement.sprite_faction_right_bg, otherFactionColor);
			UIView.SetLabelColorScheme(GalaxyWarStatus2DUIElement.lbl_enemies, factionColor);
		}


		private string GetFactionColor(Faction faction)
		{
			// Any value other than FACTION_A maps to the FACTION_B scheme.
			return faction == Faction.FACTION_A ? "FACTION_A_FG" : "FACTION_B_FG";
		}

		private string GetOtherFactionColor(Faction faction)
		{
			return GetFactionColor(faction.GetOther());
		}
	}
}
