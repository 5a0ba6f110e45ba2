using System.Linq;
using Assets.Scripts.Mech.Model.Galaxy;
using GameServer;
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
  /// planet's info and landing on it, the bulletin board, and the results of a planet's conflict
  /// and of the war (their end times set by the test).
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
      Click("btn_help_galaxy_map");
      WaitFor(() => Active("HelpGalaxyPopup(Clone)") != null);
      CloseAllPopups();

      Planet planet = war.GetPlanetsInConflict().First();
      ClickPlanet(planet);
      WaitFor(() => Active("subview_planet_info") != null);
      Assert.Equal(planet.GetName(), Label("lbl_planet_name"));
      Assert.Null(Active("grp_galactic_map"));
      Click("btn_help_planet");
      WaitFor(() => Active("HelpPlanetPopup(Clone)") != null);
      CloseAllPopups();

      Click("btn_planet_action");
      WaitFor(() => GameContainer.Player.SelectedShip.CurrentPlanet == planet);
      // The landing blocks the UI until the server answers the planet's battle request.
      WaitFor(() => Active("grp_galactic_map") != null && Active("sprt_selected_planet_highlight") != null && UIElement.GlobalEnabledCounter >= 0);
      Assert.Same(GameObject.Find(MapPath + "Planet_" + planet.PlanetId), Active("sprt_selected_planet_highlight").transform.parent.gameObject);

      Click("btn_back");
      WaitFor(MainMenuShown);
      Assert.NotNull(Active("btn_battle"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PlayerPostsOnTheBulletinBoardReopensItAndRemovesThePost ()
    {
      LeaderboardTests.JoinWar(game, "Poster");
      Click("btn_bulletin");
      WaitFor(() => Active("grp_your_entry_not_present") != null);

      // An empty message is refused.
      Click("btn_post_msg");
      WaitFor(() => Active("ErrorPopupView(Clone)") != null);
      Assert.Equal("Error while posting message", Label("Message"));
      CloseAllPopups();
      WaitFor(() => Active("grp_your_entry_not_present") != null);

      Planet planet = (Planet)Active("popup_planet_name").GetComponent<UIEnhancedPopupList>().selection;
      Assert.StartsWith("typed", Commands.Type("input_message", "Hold the line"));
      Click("btn_post_msg");
      WaitFor(() => Active("grp_your_entry_present") != null && Active("Item_0000") != null);
      Assert.Equal("Hold the line", Label("lbl_current_player_message"));
      Assert.Equal(planet.GetName(), Label("lbl_current_player_planet_name"));
      GalacticWarState.BulletinPost post = Assert.Single(game.Server.GalacticWars.War.Posts, p => p.Account.PlayerOid == GameContainer.Player.PlayerOid);
      Assert.Equal(planet.PlanetId, post.PlanetId);

      // Reopened, the board asks only for the changes and shows the same post.
      Click("btn_hide");
      WaitFor(() => Active("btn_bulletin") != null);
      Click("btn_bulletin");
      WaitFor(() => Active("grp_your_entry_present") != null);
      Assert.Equal("Hold the line", Label("lbl_current_player_message"));

      Click("btn_delete_msg");
      WaitFor(() => Active("grp_your_entry_not_present") != null);
      Assert.DoesNotContain(game.Server.GalacticWars.War.Posts, p => p.Account.PlayerOid == GameContainer.Player.PlayerOid);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ConqueredPlanetAndWonWarShowTheirResultsAndMailTheRewards ()
    {
      LeaderboardTests.JoinWar(game, "Conqueror");
      GalacticWar war = GameContainer.Player.GalacticWar;
      Planet planet = war.GetPlanetsInConflict().First(p => p.OwnedBy != war.Side);
      ClickPlanet(planet);
      WaitFor(() => Active("btn_planet_rewards") != null);
      Click("btn_planet_rewards");
      WaitFor(() => Active("PlanetRewardsInfoPopup(Clone)") != null);
      CloseAllPopups();
      Click("btn_planet_action");
      WaitFor(() => GameContainer.Player.SelectedShip.CurrentPlanet == planet);

      // A battle's points for the planet, enough to take it; then its conflict ends. Conqueror
      // (50 faction points) needs a ship of level 2, not one whose upgrade to it is under way.
      GalacticWarHandler wars = game.Server.GalacticWars;
      GalacticWarState.Member member = wars.War.Members[GameContainer.Player.PlayerOid];
      member.Account.Ships[0].Lvl = 2;
      member.Account.Ships[0].BuildEndTime = long.MaxValue;
      wars.AddFactionPoints(member.Account, planet.PlanetId, planet.RequiredPointsToConquer);
      wars.War.Planets[planet.PlanetId].EndTime = 1;
      game.Server.Tick();
      WaitFor(() => Active("PlanetResultPopup(Clone)") != null);
      Assert.NotNull(Active("grp_conquered"));
      Assert.Equal("Your rank: 1", Label("lbl_rank"));
      Assert.Equal("Protected for 24 hours", Label("lbl_protection_period"));
      WaitFor(() => planet.OwnedBy == war.Side && planet.Status == GalacticPlanetsStatus.NOT_IN_CONFLICT);
      // The front moves on: the conquered side's next planet comes into conflict.
      WaitFor(() => war.GetPlanetsInConflict().Count(p => p.OwnedBy != war.Side) == 2);
      Assert.Contains(GameContainer.Player.MailBox.Mails, mail => mail.type == Mech.Model.Mailbox.MailType.GW_PLANET_VICTORY && mail.creditsAttached == 1000);
      Assert.DoesNotContain(member.Account.Achievements, done => done.achievementId == 13);
      CloseAllPopups();

      // The upgrade done, the next planet taken completes it.
      member.Account.Ships[0].BuildEndTime = 0;
      Planet next = war.GetPlanetsInConflict().First(p => p.OwnedBy != war.Side);
      wars.AddFactionPoints(member.Account, next.PlanetId, next.RequiredPointsToConquer);
      wars.War.Planets[next.PlanetId].EndTime = 1;
      game.Server.Tick();
      WaitFor(() => Active("PlanetResultPopup(Clone)") != null);
      WaitFor(() => GameContainer.Player.PlayerAchievements.CompletedAchievementIds.Contains(13));
      Assert.Equal(planet.RequiredPointsToConquer + next.RequiredPointsToConquer + 50, member.Points);
      CloseAllPopups();

      // The war ends with the player's side holding more planets.
      Click("btn_war_rewards");
      WaitFor(() => Active("WarRewardsInfoPopup(Clone)") != null);
      CloseAllPopups();
      wars.War.EndTime = 1;
      game.Server.Tick();
      WaitFor(() => Active("WarResultPopup(Clone)") != null);
      Assert.NotNull(Active("grp_you_won"));
      Assert.Equal("Your rank: 1", Label("lbl_rank"));
      WaitFor(() => GameContainer.Player.MailBox.Mails.Any(mail => mail.type == Mech.Model.Mailbox.MailType.GW_VICTORY && mail.diamondsAttached == 30));
      Click("btn_continue");
      WaitFor(MainMenuShown);
      WaitFor(() => Active("btn_join_war") != null);
      Assert.Equal(Faction.NONE, GameContainer.Player.GalacticWar.Side);
      WaitFor(() => GameContainer.Player.SelectedShip.CurrentPlanet == null);
      Assert.Empty(EngineHost.Exceptions);
    }

    // A new player joins the war from the main menu and is on the galaxy map, popups closed.
    private static void ClickPlanet (Planet planet)
    {
      Assert.True(UICamera.Click(GameObject.Find(MapPath + "Planet_" + planet.PlanetId + "/btn_select_planet")));
    }
  }
}
