using System.Linq;
using GameServer;
using Mech.GameData;
using Mech.Model.Galaxy;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The leaderboard opened from the galaxy map, on a server of its own: its board holds every
  /// player of the war.
  /// </summary>
  public class LeaderboardTests : IClassFixture<GameDriver>
  {
    internal const string MapPath = "/UI Root/Camera/GalacticWarUI2D(Clone)/GalacticMap/";
    private const string LeaderboardPath = "/UI Root/PopupCamera/LeaderBoardUI2D(Clone)/";

    private readonly GameDriver game;

    public LeaderboardTests (GameDriver game)
    {
      this.game = game;
    }

    [Fact]
    public void LeaderboardFromTheGalaxyMapRanksTheWarsPlayersPerTabAndKeepsWhatItLoaded ()
    {
      Account bob = JoinWar(game, "Bob");
      Quit();
      Account alice = JoinWar(game, "Alice");
      GalacticWarHandler wars = game.Server.GalacticWars;
      int planetId = wars.War.Planets.Values.First(planet => planet.Status == GalacticPlanetsStatus.IN_CONFLICT).PlanetId;
      wars.AddFactionPoints(bob, planetId, 30);
      wars.AddFactionPoints(alice, planetId, 10);

      Click("btn_rankings");
      WaitFor(() => Rows().Length == 2);
      Assert.Equal(new[] { "1 Bob 30", "2 Alice 10" }, Rows());
      Assert.Equal("2", Label("grp_your_ranking/lbl_rank_yellow"));

      // One side's tab.
      Click("popup_leaderboard_type");
      Click(Localization.instance.Get(wars.War.SideOf(bob).ToString()));
      WaitFor(() => Rows().Length == 1);
      Assert.Equal(new[] { "1 Bob 30" }, Rows());

      // The galaxy tab loaded a minute ago is shown as it was loaded.
      wars.AddFactionPoints(alice, planetId, 50);
      Click("popup_leaderboard_type");
      Click("Galaxy");
      WaitFor(() => Rows().Length == 2);
      Assert.Equal(new[] { "1 Bob 30", "2 Alice 10" }, Rows());
      Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// A new player who has joined the galactic war from the main menu, on the galaxy map.
    /// </summary>
    internal static Account JoinWar (GameDriver game, string playerName)
    {
      game.StartAsNewPlayer(playerName, game.NewDataPath());
      Click("btn_join_war");
      WaitFor(() => Active("JoinedWarPopup(Clone)") != null);
      CloseAllPopups();
      return game.LoggedInAccount();
    }

    // The leaderboard's rows in order (once the list has named them): rank, name and points.
    internal static string[] Rows ()
    {
      GameObject items = GameObject.Find(LeaderboardPath + "ItemsPanel/Items");
      if (items == null)
      {
        return new string[0];
      }
      return items.transform.Cast<Transform>().Where(row => row.gameObject.activeSelf && row.name.StartsWith("Item_")).OrderBy(row => row.name)
        .Select(row => string.Join(" ", new[] { "lbl_rank_yellow", "lbl_rank_white", "lbl_name", "lbl_faction_points" }
          .Select(label => row.Find(label)).Where(label => label.gameObject.activeSelf).Select(label => label.GetComponent<UILabel>().text)))
        .ToArray();
    }

    internal static string Label (string path)
    {
      return GameObject.Find(LeaderboardPath + path).GetComponent<UILabel>().text;
    }
  }
}
