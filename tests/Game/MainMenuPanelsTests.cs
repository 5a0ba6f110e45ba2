using System;
using Mech.UI.Popup;
using Mech.UI.Views.Misc.Help;
using Toolbox.DependencyInjection;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The main menu's panels and popups (settings, log out, FAQ, help, invite, achievements,
  /// Facebook, prologue, music, profiling, dev login), run as a new player runs them.
  /// </summary>
  public class MainMenuPanelsTests : IClassFixture<GameDriver>
  {
    private readonly GameDriver game;

    public MainMenuPanelsTests (GameDriver game)
    {
      this.game = game;
    }

    private class Holder<T>
    {
      [Inject]
      public T Value;
    }

    // A service of the running game, as the injector hands it to the views.
    private static T Service<T> ()
    {
      Holder<T> holder = new Holder<T>();
      GameObject.Find("Injector").GetComponent<Injector>().InjectDependencies(holder);
      return holder.Value;
    }

    private void StartAtMainMenu (string playerName)
    {
      game.StartAsNewPlayer(playerName, game.NewDataPath());
      // A new player's first login shows the daily rewards popup over the main menu.
      WaitFor(() => Active("btn_collect") != null);
      Click("btn_close");
      WaitFor(() => Active("btn_collect") == null);
    }

    [Fact]
    public void HelpPopupOfEachTopicShowsItsTopicsOnTapAndCloses ()
    {
      StartAtMainMenu("Helped");

      Click("btn_help_main_menu");
      WaitFor(() => Active("btn_credits") != null && Label("lbl_help_desc") != "");
      Assert.Equal("Tap a topic to learn more.", Label("lbl_help_desc"));
      Assert.Null(Active("grp_credits"));
      Click("btn_credits");
      EngineHost.RunFor(0.1);
      Assert.Equal("About the menu credits.", Label("grp_credits"));
      Assert.Null(Active("lbl_help_desc"));
      Click("btn_ships");
      Assert.Null(Active("grp_credits"));
      Assert.NotNull(Active("grp_ships"));
      Click("btn_close");
      WaitFor(() => Active("btn_ships") == null);

      // Every topic the views open has its own popup, not the main menu's fallback.
      foreach (HelpType type in Enum.GetValues(typeof(HelpType)))
      {
        HelpPopupController popup = Service<MechPopupService>().DisplayHelpPopup(type);
        WaitFor(() => Active("lbl_help_desc") != null);
        Assert.Equal(popup.ViewFilePath.Substring("Help/".Length) + "(Clone)", Active("lbl_help_desc").transform.parent.name);
        Click("btn_close");
        WaitFor(() => Active("lbl_help_desc") == null);
      }
      Assert.Empty(EngineHost.Exceptions);
    }
  }
}
