using Mech.GameData;
using MilaDex.Toolbox.Util;
using Player;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// A new player's first start and second start, as the player program runs them: the game server
  /// stand-in on a loopback port, the Startup scene on the stand-in engine, clicks and typing on
  /// the login screen.
  /// </summary>
  public class StartGameTests : IClassFixture<GameDriver>
  {
    private const string PlayerName = "Tester";

    private readonly GameDriver game;

    public StartGameTests (GameDriver game)
    {
      this.game = game;
    }

    [Fact]
    public void NewPlayerCreatesAnAccountAndIsLoggedInWithTheSavedProfileOnTheNextStart ()
    {
      game.Start();

      // Nothing to patch (the server announces patch version 0): the login screen offers a new account.
      WaitFor(() => Active("btn_new_account") != null);
      Click("btn_new_account");
      Assert.NotNull(Active("input_player_name"));

      // An empty name is refused on the screen and nothing is sent.
      Click("btn_create");
      EngineHost.RunFor(0.3);
      Assert.Equal("Sorry, Player Name can't be empty", Label("lbl_error_msg"));
      Assert.NotNull(Active("btn_create"));
      Assert.Null(GameContainer.CurrentProfile.UserId);
      Assert.Null(GameContainer.Player);

      Assert.StartsWith("typed", Commands.Type("input_player_name", PlayerName));
      Click("btn_create");
      WaitFor(MainMenuShown);

      string userId = GameContainer.CurrentProfile.UserId;
      Assert.False(string.IsNullOrEmpty(userId));
      Assert.Equal(PlayerName, GameContainer.Player.PlayerName);
      Mech.Model.Ship.Ship ship = GameContainer.Player.SelectedShip;
      Assert.NotNull(ship);
      Assert.Equal(PlayerName, Label("lbl_player_name"));
      Assert.Equal(GameContainer.Player.Diamonds.ToString(), Label("lbl_diamonds"));
      Assert.Equal(ship.GoldInStorages + "/" + ship.GoldStoragesCapacity, Label("lbl_credits"));
      Assert.Equal("Lv. " + ship.Template.Lvl, Label("lbl_ship_lvl_1"));
      Assert.Equal(Localization.GetLocalizedText(ship.Template.ShipTypeName), Label("lbl_ship_name_1"));
      Assert.NotNull(Active("btn_ship"));
      Assert.NotNull(Active("grp_ship_menu"));
      Assert.Empty(EngineHost.Exceptions);

      Quit();
      Assert.Empty(EngineHost.Exceptions);

      // Second start with the same data folder, the same server still running.
      game.Start();
      bool offeredLogin = false;
      WaitFor(() =>
      {
        offeredLogin |= Active("btn_new_account") != null || Active("btn_play") != null;
        return MainMenuShown();
      });
      Assert.False(offeredLogin);
      Assert.Equal(userId, GameContainer.CurrentProfile.UserId);
      Assert.Equal(PlayerName, GameContainer.Player.PlayerName);
      Assert.Equal(PlayerName, Label("lbl_player_name"));
      Assert.Empty(EngineHost.Exceptions);
    }
  }
}
