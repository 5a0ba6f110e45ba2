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
  /// Runs the real game as the player program does, for the end-to-end tests: the game server
  /// stand-in on a loopback port, the Startup scene on the stand-in engine, clicks and typing.
  /// One driver is one server; Start builds a new player process (a data folder holds its saved
  /// login), so several accounts can take turns on the same server.
  /// </summary>
  public sealed class GameDriver : IDisposable
  {
    public const double Timeout = 60;

    public readonly GameServer.Server Server = new GameServer.Server();
    // Every data folder of this driver's players lies under this one.
    private readonly string root = Path.Combine(Path.GetTempPath(), "e2e-tests-" + Guid.NewGuid().ToString("N"));

    public readonly string DataPath;

    public GameDriver ()
    {
      DataPath = NewDataPath();
      ResetGame();
      Server.Start(0);
    }

    public void Dispose ()
    {
      ResetGame();
      Server.Stop();
      if (Directory.Exists(root))
      {
        Directory.Delete(root, true);
      }
    }

    public string NewDataPath ()
    {
      return Path.Combine(root, Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// A new player process with the data folder (default: DataPath) against the server; the
    /// player's --tutorial option as given.
    /// </summary>
    public void Start (string dataPath = null, bool tutorialEnabled = false)
    {
      ResetGame();
      StartupScene.Build("127.0.0.1", Server.Port, dataPath ?? DataPath, tutorialEnabled);
    }

    /// <summary>
    /// Starts a new player process with an empty data folder (default: DataPath) and creates an
    /// account of that name from the login screen, up to the main menu (and the first tutorial
    /// step when tutorialEnabled).
    /// </summary>
    public void StartAsNewPlayer (string playerName, string dataPath = null, bool tutorialEnabled = false)
    {
      Start(dataPath, tutorialEnabled);
      WaitFor(() => Active("btn_new_account") != null);
      Click("btn_new_account");
      Assert.StartsWith("typed", Commands.Type("input_player_name", playerName));
      Click("btn_create");
      WaitFor(MainMenuShown);
    }

    /// <summary>
    /// Quits the running game as the player does, keeping its PlayerPrefs.
    /// </summary>
    public static void Quit ()
    {
      Application.Quit();
      WaitFor(() => EngineHost.QuitRequested);
      PlayerPrefs.Save();
    }

    /// <summary>
    /// While true, WaitFor closes the tutorial assistance's hints as they come up, as a player
    /// does who knows the game, so that they stand in no other job's way.
    /// </summary>
    public static bool DismissHints = true;

    /// <summary>
    /// While true, WaitFor also closes the popups of a completed achievement and of a rank reached,
    /// as a player does who has read them.
    /// </summary>
    public static bool DismissAchievements = true;

    public static void WaitFor (Func<bool> condition)
    {
      Assert.True(EngineHost.RunUntil(() =>
      {
        GameObject hintClose = GameObject.Find("/UI Root/PopupCamera/TutorialAssistancePopupView(Clone)/btn_close");
        if (DismissHints && hintClose != null && hintClose.activeInHierarchy)
        {
          hintClose.SendMessage("OnClick");
        }
        foreach (string popup in new[] { "AchievementPopup", "AchievementRankPopup" })
        {
          GameObject achievementClose = GameObject.Find("/UI Root/PopupCamera/" + popup + "(Clone)/btn_close");
          if (DismissAchievements && achievementClose != null && achievementClose.activeInHierarchy)
          {
            achievementClose.SendMessage("OnClick");
          }
        }
        return condition();
      }, Timeout));
    }

    /// <summary>
    /// The server's account of the player logged in now.
    /// </summary>
    internal GameServer.Account LoggedInAccount ()
    {
      GameServer.Account account = Server.Accounts.Find(GameContainer.CurrentProfile.UserId);
      Assert.NotNull(account);
      return account;
    }

    /// <summary>
    /// Fills the storages of the account's first ship on the server and tells its player.
    /// </summary>
    internal void FillStorages (GameServer.Account account)
    {
      foreach (GameServer.GoldStorageState storage in account.Ships[0].Storages)
      {
        storage.Gold = GameContainer.StaticData.GoldStorageData.GoldStorageList[storage.Lvl].Capacity;
        Server.SessionOf(account).Send(new Mech.Network.Packets.GoldStorageUpdatePacket { goldStorageOid = storage.Oid, lvl = storage.Lvl, gold = storage.Gold, buildEndTime = storage.BuildEndTime });
      }
    }

    /// <summary>
    /// Closes the popups that stand open, one after another.
    /// </summary>
    public static void CloseAllPopups ()
    {
      while (Active("btn_close") != null || Active("Close") != null)
      {
        Click(Active("btn_close") != null ? "btn_close" : "Close");
        EngineHost.RunFor(0.1);
      }
    }

    public static void Click (string element)
    {
      Assert.StartsWith("clicked", Commands.Click(element));
    }

    // The main menu is up once its view is active and the loading popup has gone.
    public static bool MainMenuShown ()
    {
      return Active("lbl_player_name") != null && GameObject.Find("/UI Root/PopupCamera/LoadingMenu(Clone)") == null
        && GameObject.Find("/UI Root/Camera/MainMenuUI2D(Clone)") != null;
    }

    public static GameObject Active (string element)
    {
      return Commands.Find(element, 1);
    }

    public static string Label (string element)
    {
      GameObject go = Active(element);
      Assert.NotNull(go);
      return go.GetComponent<UILabel>().text;
    }

    // A new process: the engine is reset, and so are the game's statics, which the engine does not hold.
    private static void ResetGame ()
    {
      EngineHost.Reset();
      foreach (Type type in new[] { typeof(GameContainer), typeof(Localization), typeof(UIElement), typeof(ServerShutdownState), typeof(DateUtil), typeof(CacheUtil), typeof(GoogleIAB), typeof(GoogleIABManager) })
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
