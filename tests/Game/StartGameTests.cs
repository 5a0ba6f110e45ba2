using System;
using System.IO;
using System.Reflection;
using Mech.GameData;
using Mech.Network;
using Mech.Util;
using MilaDex.Toolbox.Util;
using Player;
using UnityEngine;
using Xunit;

namespace Mech.Tests.Game
{
  /// <summary>
  /// A new player's first start and second start, as the player program runs them: the game server
  /// stand-in on a loopback port, the Startup scene on the stand-in engine, clicks and typing on
  /// the login screen.
  /// </summary>
  public class StartGameTests : IDisposable
  {
    private const double Timeout = 20;
    private const string PlayerName = "Tester";

    private readonly GameServer.Server server = new GameServer.Server();
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "e2e-tests-" + Guid.NewGuid().ToString("N"));

    public StartGameTests ()
    {
      ResetGame();
      server.Start(0);
    }

    public void Dispose ()
    {
      ResetGame();
      server.Stop();
      if (Directory.Exists(dataPath))
      {
        Directory.Delete(dataPath, true);
      }
    }

    [Fact]
    public void NewPlayerCreatesAnAccountAndIsLoggedInWithTheSavedProfileOnTheNextStart ()
    {
      StartupScene.Build("127.0.0.1", server.Port, dataPath);

      // Nothing to patch (the server announces patch version 0): the login screen offers a new account.
      Assert.True(EngineHost.RunUntil(() => Active("btn_new_account") != null, Timeout));
      Assert.StartsWith("clicked", Commands.Click("btn_new_account"));
      Assert.NotNull(Active("input_player_name"));

      // An empty name is refused on the screen and nothing is sent.
      Assert.StartsWith("clicked", Commands.Click("btn_create"));
      EngineHost.RunFor(0.3);
      Assert.Equal("Sorry, Player Name can't be empty", Label("lbl_error_msg"));
      Assert.NotNull(Active("btn_create"));
      Assert.Null(GameContainer.CurrentProfile.UserId);
      Assert.Null(GameContainer.Player);

      Assert.StartsWith("typed", Commands.Type("input_player_name", PlayerName));
      Assert.StartsWith("clicked", Commands.Click("btn_create"));
      Assert.True(EngineHost.RunUntil(MainMenuShown, Timeout));

      string userId = GameContainer.CurrentProfile.UserId;
      Assert.False(string.IsNullOrEmpty(userId));
      Assert.Equal(PlayerName, GameContainer.Player.PlayerName);
      Mech.Model.Ship.Ship ship = GameContainer.Player.SelectedShip;
      Assert.NotNull(ship);
      Assert.Equal(PlayerName, Label("lbl_player_name"));
      Assert.Equal(GameContainer.Player.Diamonds.ToString(), Label("lbl_diamonds"));
      Assert.Equal(ship.GoldInStorages + "/" + ship.GoldStoragesCapacity, Label("lbl_credits"));
      Assert.Equal("Lv. " + ship.Template.Lvl, Label("lbl_ship_lvl_1"));
      Assert.Equal(RalroVex.GetLocalizedText(ship.Template.ShipTypeName), Label("lbl_ship_name_1"));
      Assert.NotNull(Active("btn_ship"));
      Assert.NotNull(Active("grp_ship_menu"));
      Assert.Empty(EngineHost.Exceptions);

      Application.Quit();
      Assert.True(EngineHost.RunUntil(() => EngineHost.QuitRequested, Timeout));
      // The player keeps PlayerPrefs on exit, as Unity does.
      PlayerPrefs.Save();
      Assert.Empty(EngineHost.Exceptions);

      // Second start with the same data folder, the same server still running.
      ResetGame();
      StartupScene.Build("127.0.0.1", server.Port, dataPath);
      bool offeredLogin = false;
      Assert.True(EngineHost.RunUntil(() =>
      {
        offeredLogin |= Active("btn_new_account") != null || Active("btn_play") != null;
        return MainMenuShown();
      }, Timeout));
      Assert.False(offeredLogin);
      Assert.Equal(userId, GameContainer.CurrentProfile.UserId);
      Assert.Equal(PlayerName, GameContainer.Player.PlayerName);
      Assert.Equal(PlayerName, Label("lbl_player_name"));
      Assert.Empty(EngineHost.Exceptions);
    }

    // The main menu is up once its view is active and the loading popup has gone.
    private static bool MainMenuShown ()
    {
      return Active("lbl_player_name") != null && GameObject.Find("/UI Root/PopupCamera/LoadingMenu(Clone)") == null
        && GameObject.Find("/UI Root/Camera/MainMenuUI2D(Clone)") != null;
    }

    private static GameObject Active (string element)
    {
      return Commands.Find(element, 1);
    }

    private static string Label (string element)
    {
      GameObject go = Active(element);
      Assert.NotNull(go);
      return go.GetComponent<UILabel>().text;
    }

    // A new process: the engine is reset, and so are the game's statics, which the engine does not hold.
    private static void ResetGame ()
    {
      EngineHost.Reset();
      foreach (Type type in new[] { typeof(GameContainer), typeof(RalroVex), typeof(UIElement), typeof(ServerShutdownState), typeof(DateUtil), typeof(CacheUtil) })
      {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
          if (field.IsLiteral)
          {
            continue;
          }
          if (!field.IsInitOnly)
          {
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            continue;
          }
          // A readonly static object (ClientConfig, GameStateInfo) gets the fields of a new one.
          object kept = field.GetValue(null);
          object fresh = Activator.CreateInstance(field.FieldType, true);
          for (Type t = field.FieldType; t != null && t != typeof(object); t = t.BaseType)
          {
            foreach (FieldInfo member in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
              member.SetValue(kept, member.GetValue(fresh));
            }
          }
        }
      }
    }
  }
}
