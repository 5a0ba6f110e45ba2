using System.Linq;
using Assets.Scripts.Mech.Model.Galaxy;
using Mech.GameData;
using Mech.Model.Galaxy;
using Player;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The galactic war as a new player meets it: joining from the main menu, the galaxy map, a
  /// planet's info and landing on it.
  /// </summary>
  public class GalacticWarTests : IClassFixture<GameDriver>
  {
    private const string MapPath = "/UI Root/Camera/GalacticWarUI2D(Clone)/GalacticMap/SlideableMap/";

    private readonly GameDriver game;

    public GalacticWarTests (GameDriver game)
    {
      this.game = game;
    }

    [Fact]
    public void NewPlayerJoinsTheWarOpensAPlanetAndLandsOnIt ()
    {
      game.StartAsNewPlayer("Joiner", game.NewDataPath());
      CloseAllPopups();

      // The map before joining: an error, and the menu stays.
      Click("btn_galactic_map");
      WaitFor(() => Active("ErrorPopupView(Clone)") != null);
      Assert.Equal("You must join a galactic war to view the galaxy map.", Label("Message"));
      CloseAllPopups();

      Click("btn_join_war");
      WaitFor(() => Active("JoinedWarPopup(Clone)") != null);
      GalacticWar war = GameContainer.Player.GalacticWar;
      Assert.NotEqual(Faction.NONE, war.Side);
      Assert.Equal(6, war.Planets.Count);
      Assert.All(war.Planets.Keys, id => Assert.NotNull(GameObject.Find(MapPath + "Planet_" + id)));
      CloseAllPopups();

      Planet planet = war.GetPlanetsInConflict().First();
      ClickPlanet(planet);
      WaitFor(() => Active("subview_planet_info") != null);
      Assert.Equal(planet.GetName(), Label("lbl_planet_name"));
      Assert.Null(Active("grp_galactic_map"));

      Click("btn_planet_action");
      WaitFor(() => GameContainer.Player.SelectedShip.CurrentPlanet == planet);
      WaitFor(() => Active("grp_galactic_map") != null && Active("sprt_selected_planet_highlight") != null);
      Assert.Same(GameObject.Find(MapPath + "Planet_" + planet.PlanetId), Active("sprt_selected_planet_highlight").transform.parent.gameObject);

      Click("btn_back");
      WaitFor(MainMenuShown);
      Assert.NotNull(Active("btn_battle"));
      Assert.Empty(EngineHost.Exceptions);
    }

    private static void ClickPlanet (Planet planet)
    {
      Assert.True(UICamera.Click(GameObject.Find(MapPath + "Planet_" + planet.PlanetId + "/btn_select_planet")));
    }

    private static void CloseAllPopups ()
    {
      while (Active("btn_close") != null || Active("Close") != null)
      {
        Click(Active("btn_close") != null ? "btn_close" : "Close");
        EngineHost.RunFor(0.1);
      }
    }
  }
}
