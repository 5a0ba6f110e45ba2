using System.Linq;
using System.Net.Sockets;
using GameServer;
using Mech.GameData;
using Mech.Model.Player.Settings;
using Mech.Network;
using Mech.Network.Packets;
using Toolbox.Network.Buffer;
using Toolbox.Util;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The session as the player program runs it against the game server stand-in: connection drops,
  /// closes and shutdown notices from the server, the forced update, the tutorials and their
  /// assistance, push registration and the web player's sign-ins.
  /// </summary>
  public class SessionTests : IClassFixture<GameDriver>
  {
    private const string DailyRewardsClose = "/UI Root/PopupCamera/DailyRewardsPopup(Clone)/btn_close";
    private const string UpdatePopupMessage = "/UI Root/PopupCamera/ErrorPopupView(Clone)/Message";

    private readonly GameDriver game;

    public SessionTests (GameDriver game)
    {
      this.game = game;
    }

    [Fact]
    public void TheDisconnectionPopupShowsWhenTheConnectionDropsAndTheGameLogsInAgain ()
    {
      game.StartAsNewPlayer("Rita", game.NewDataPath());
      Account account = game.LoggedInAccount();
      Mech.Model.Player.Player player = GameContainer.Player;

      game.Server.DropConnections();
      WaitFor(() => Active("grp_disconnected") != null);
      WaitFor(() => Active("grp_disconnected") == null && game.Server.SessionOf(account) != null && MainMenuShown());

      // The state the server sends again updates the player the game already has.
      Assert.Same(player, GameContainer.Player);
      Assert.Equal("Rita", Label("lbl_player_name"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheSameAccountLoggingInOnASecondPlayerClosesTheFirstForGood ()
    {
      game.StartAsNewPlayer("Sam", game.NewDataPath());
      Account account = game.LoggedInAccount();

      using (TcpClient secondPlayer = new TcpClient("127.0.0.1", game.Server.Port))
      {
        Send(secondPlayer, new CM_AUTH
        {
          authenticationToken = "",
          uniqueIdentifier = account.UniqueIdentifier,
          password = account.Password
        });
        WaitFor(() => Active("grp_acc_in_use_mobile") != null);
        EngineHost.RunFor(2);

        // The account is the second player's now; the first one tells why and does not try again.
        Assert.NotNull(Active("grp_acc_in_use_mobile"));
        Assert.Null(Active("grp_disconnected"));
        Assert.NotNull(game.Server.SessionOf(account));
      }
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AKickBlocksReconnectingAndAServerRestartDelaysIt ()
    {
      string dataPath = game.NewDataPath();
      game.StartAsNewPlayer("Kim", dataPath);
      Account account = game.LoggedInAccount();

      game.Server.CloseConnections(ConnectionCloseReason.KICK);
      WaitFor(() => Active("grp_auto_reconnection_blocked") != null);
      EngineHost.RunFor(2);
      Assert.Null(Active("grp_reconnecting_soon"));
      Assert.Null(game.Server.SessionOf(account));

      // The next start logs in with the saved profile; a restart closes it for ten seconds only.
      Quit();
      game.Start(dataPath);
      WaitFor(MainMenuShown);
      game.Server.CloseConnections(ConnectionCloseReason.SERVER_RESTART);
      WaitFor(() => Active("grp_reconnecting_soon") != null);
      Assert.Null(Active("grp_auto_reconnection_blocked"));
      EngineHost.RunFor(8);
      Assert.Null(game.Server.SessionOf(account));
      Assert.True(EngineHost.RunUntil(() => game.Server.SessionOf(account) != null && Active("grp_disconnected") == null, 5));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AShutdownNoticeHoldsUntilTheNextConnection ()
    {
      game.Server.AnnounceShutdown(true);
      try
      {
        game.StartAsNewPlayer("Shu", game.NewDataPath());
        Account account = game.LoggedInAccount();
        Assert.True(ServerShutdownState.IsInShutdown);

        // The server comes back without a shutdown: the new connection drops the notice.
        game.Server.DropConnections();
        game.Server.AnnounceShutdown(false);
        WaitFor(() => Active("grp_disconnected") != null);
        WaitFor(() => Active("grp_disconnected") == null && game.Server.SessionOf(account) != null && MainMenuShown());
        Assert.False(ServerShutdownState.IsInShutdown);
      }
      finally
      {
        game.Server.AnnounceShutdown(false);
      }
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AClientVersionTheServerNoLongerListsGetsTheUpdatePopupAndGoesToTheStore ()
    {
      int[] versions = game.Server.SupportedVersions;
      game.Server.SupportedVersions = new[] { versions[0] + 1 };
      try
      {
        game.Start(game.NewDataPath());
        // A TEST build checks the server's version list.
        GameContainer.Config.BuildType = BuildType.TEST;
        WaitFor(() => GameObject.Find(UpdatePopupMessage) != null);
        Assert.Equal(Localization.instance.Get("LBL_CLIENT_OUT_OF_DATE"), GameObject.Find(UpdatePopupMessage).GetComponent<UILabel>().text);
        Assert.Null(Active("btn_new_account"));

        Click("Close");
        WaitFor(() => EngineHost.QuitRequested);
        Assert.Null(GameContainer.Player);
      }
      finally
      {
        game.Server.SupportedVersions = versions;
      }
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ANewPlayerIsTakenThroughTheFirstTutorialAndItsNpcFight ()
    {
      game.StartAsNewPlayer("Tutu", game.NewDataPath(), true);
      Account account = game.LoggedInAccount();
      WaitFor(() => Active("Step_0") != null);
      Assert.Equal(Localization.instance.Get("LBL_TUTORIAL_1_STEP_0"), Label("Step_0"));

      Click("btn_next");
      WaitFor(() => Active("Step_1") != null);
      Assert.Null(Active("Step_0"));
      Click("btn_next");

      // The NPC fight: only the battle button is open to the player.
      WaitFor(() => Active("Step_2") != null && Active("btn_battle") != null && GameObject.Find("/UI Root/PopupCamera/LoadingMenu(Clone)") == null);
      Assert.Contains("lbl_mech_name \"Training Drone\"", Player.ScreenPrinter.Describe());
      Assert.Contains("btn_withdraw [button, disabled]", Player.ScreenPrinter.Describe());
      Click("btn_battle");
      WaitFor(() => Active("Step_3") != null);
      Time.timeScale = 20;
      try
      {
        // Back in the main menu the checkpoint step is saved on the server.
        Assert.True(EngineHost.RunUntil(() => Active("Step_4") != null, 90));
      }
      finally
      {
        Time.timeScale = 1;
      }
      WaitFor(() => account.Settings.ContainsKey(PlayerSettingKey.TUTORIAL_1));
      Assert.Equal("{\"value\":4}", account.Settings[PlayerSettingKey.TUTORIAL_1]);
      WaitFor(MainMenuShown);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ATutorialResumesAtItsSavedStepAndItsEndGoesToTheServer ()
    {
      string dataPath = game.NewDataPath();
      game.StartAsNewPlayer("Resa", dataPath);
      Account account = game.LoggedInAccount();
      Quit();
      account.Settings[PlayerSettingKey.TUTORIAL_1] = "{\"value\":4}";

      game.Start(dataPath, true);
      WaitFor(() => Active("Step_4") != null);
      Click("btn_next");

      // The first tutorial is done (-1) and the second begins.
      WaitFor(() => GameObject.Find("/UI Root/PopupCamera/Tutorial_02(Clone)") != null && Active("Step_0") != null);
      Assert.Equal("{\"value\":-1}", account.Settings[PlayerSettingKey.TUTORIAL_1]);
      Assert.Equal(-1, GameContainer.Player.GetTutorialStep(Mech.StaticData.TutorialKey.TUTORIAL_01));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheResearchCenterAndWarTutorialsLeadThroughTheirViewsToAPlanetBattle ()
    {
      string dataPath = game.NewDataPath();
      game.StartAsNewPlayer("Vera", dataPath);
      Account account = game.LoggedInAccount();
      Quit();
      foreach (PlayerSettingKey key in new[] { PlayerSettingKey.TUTORIAL_1, PlayerSettingKey.TUTORIAL_2, PlayerSettingKey.TUTORIAL_3 })
      {
        account.Settings[key] = "{\"value\":-1}";
      }

      // The fourth: the ship menu's research center button opens the research center.
      game.Start(dataPath, true);
      ClickWhenShown("Tutorial_04", "Step_0", "btn_research_center");
      ClickWhenShown("Tutorial_04", "Step_1", "btn_next");
      Assert.NotNull(GameObject.Find("/UI Root/Camera/ResearchCenterPanelUI2D(Clone)"));

      // The fifth joins the war and shows the galaxy map; the sixth waits for the main menu.
      ClickWhenShown("Tutorial_05", "Step_0", "btn_next");
      WaitFor(() => GameContainer.Player.GalacticWar.Side != Mech.Model.Galaxy.Faction.NONE);
      Click("btn_galactic_map");
      ClickWhenShown("Tutorial_05", "Step_2", "btn_next");
      ClickWhenShown("Tutorial_05", "Step_3", "btn_next");
      WaitFor(() => account.Settings.TryGetValue(PlayerSettingKey.TUTORIAL_5, out string value) && value == "{\"value\":-1}");
      Click("btn_back");

      // The sixth: landing on a planet in conflict, then its battle, to the opponent matching.
      ClickWhenShown("Tutorial_06", "Step_0", "btn_land_on_planet");
      Assets.Scripts.Mech.Model.Galaxy.Planet planet = GameContainer.Player.GalacticWar.GetPlanetsInConflict().First();
      string planetButton = "/UI Root/Camera/GalacticWarUI2D(Clone)/GalacticMap/SlideableMap/Planet_" + planet.PlanetId + "/btn_select_planet";
      // The battle after the landing is a skirmish, which goes to the opponent matching.
      game.Server.Battles.Random = new BattleTests.Rolls { Value = 99 };
      for (int i = 0; i < 2; i++)
      {
        // A click while a request still blocks the GUI is lost (the landing's answer comes after the ship's update).
        WaitFor(() => UIElement.GlobalEnabledCounter >= 0 && GameObject.Find(planetButton) != null && UICamera.Click(GameObject.Find(planetButton)));
        WaitFor(() => Player.Commands.Click("btn_planet_action").StartsWith("clicked"));
        WaitFor(() => GameContainer.Player.SelectedShip.CurrentPlanet == planet);
      }
      ClickWhenShown("Tutorial_06", "Step_1", "btn_next");
      Assert.NotNull(GameObject.Find("/UI Root/Camera/OpponentMatchingUI2D(Clone)"));
      Assert.Equal("{\"value\":-1}", account.Settings[PlayerSettingKey.TUTORIAL_4]);
      Assert.Empty(EngineHost.Exceptions);
    }

    // Waits for that step of that tutorial, then clicks the element it leads on by.
    private static void ClickWhenShown (string tutorial, string step, string element)
    {
      WaitFor(() => GameObject.Find("/UI Root/PopupCamera/" + tutorial + "(Clone)/" + step) != null
        && GameObject.Find("/UI Root/PopupCamera/" + tutorial + "(Clone)/" + step).activeInHierarchy
        && GameObject.Find("/UI Root/PopupCamera/LoadingMenu(Clone)") == null);
      Click(element);
    }

    [Fact]
    public void AHintShowsWhenTheStoragesFillAndItsCountGoesToTheServerOnce ()
    {
      string dataPath = game.NewDataPath();
      DismissHints = false;
      try
      {
        game.StartAsNewPlayer("Hinta", dataPath);
        Account account = game.LoggedInAccount();
        // Hints wait behind the daily rewards popup of the first login.
        WaitFor(() => GameObject.Find(DailyRewardsClose) != null);
        GameObject.Find(DailyRewardsClose).SendMessage("OnClick");
        game.FillStorages(account);
        WaitFor(() => Hint() != null);
        Assert.Equal(Localization.instance.Get("ASSISTANCE_2"), Hint().transform.Find("lbl_desc").GetComponent<UILabel>().text);
        WaitFor(() => account.Settings.ContainsKey(PlayerSettingKey.ASSISTANCE_2_1));
        Assert.Equal("{\"value\":1}", account.Settings[PlayerSettingKey.ASSISTANCE_2_1]);
        Hint().transform.Find("btn_close").gameObject.SendMessage("OnClick");
        WaitFor(() => Hint() == null);

        // Shown as often as its case allows (once): full storages at the next start bring no hint.
        Quit();
        account.Ships[0].Storages[0].Gold = 0;
        game.Start(dataPath);
        WaitFor(MainMenuShown);
        game.FillStorages(account);
        EngineHost.RunFor(1);
        Assert.Null(Hint());
      }
      finally
      {
        DismissHints = true;
      }
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AnAndroidDeviceRegisteredForPushNotificationsGivesTheServerItsId ()
    {
      game.StartAsNewPlayer("Droid", game.NewDataPath());

      // The Java plugin answers the registration through UnitySendMessage.
      GameObject.Find("_GameContainer").SendMessage("GcmRegistrationIdUpdated", "device-7");
      Assert.Equal("device-7", GameContainer.GcmRegistrationId);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AKongregateSignInReachesTheServerWhichRefusesIt ()
    {
      GameObject page = StartWebPlayer();
      WaitFor(() => PageAsked("kongregateUnitySupport.initAPI"));
      page.SendMessage("OnKongregateAPILoaded", "7|Kong|token-7");
      WaitFor(() => PageAsked("kongregate.services.isGuest()"));
      page.SendMessage("OnKongregateUserLogIn", "7|Kong|token-7");
      WaitFor(() => PageAsked("kv_inviter"));
      page.SendMessage("OnKongregateInviterId", "");

      WaitFor(() => Active("lbl_error_msg") != null && Label("lbl_error_msg") == "Auth failed: KONGREGATE_AUTH_ERROR");
      Assert.Equal(NetworkPlatform.KONGREGATE, GameContainer.Config.NetworkPlatform);
      Assert.Equal(7, GameContainer.GameStateInfo.KongregateUserId);
      Assert.Equal("token-7", GameContainer.GameStateInfo.AuthToken);
      Assert.Null(GameContainer.Player);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AKongregateGuestIsAskedToRegister ()
    {
      GameObject page = StartWebPlayer();
      WaitFor(() => PageAsked("kongregateUnitySupport.initAPI"));
      page.SendMessage("OnKongregateGuestUser", "");
      WaitFor(() => Active("btn_play") != null);
      Click("btn_play");
      WaitFor(() => PageAsked("kongregate.services.showRegistrationBox()"));
      Assert.Null(GameContainer.Player);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AFacebookCanvasSignInEndsAtTheFacebookLoginWhichIsNeverGiven ()
    {
      GameObject page = StartWebPlayer();
      WaitFor(() => PageAsked("InitializeForFacebook"));
      page.SendMessage("InitializeForFacebook", "https://apps.facebook.com/game/?feed_id=5");
      WaitFor(() => Active("Message") != null);
      Assert.StartsWith("Couldn't login to facebook: ", Label("Message"));
      EngineHost.RunFor(1);
      Assert.Null(GameContainer.Player);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AFacebookCanvasInviteWhoseLookupFailsStillReachesTheLoginScreen ()
    {
      GameObject page = StartWebPlayer();
      FB.TestSetLoggedIn("fb-token");
      try
      {
        WaitFor(() => PageAsked("InitializeForFacebook"));
        page.SendMessage("InitializeForFacebook", "https://apps.facebook.com/game/?request_ids=42");
        WaitFor(() => Active("btn_new_account") != null);
      }
      finally
      {
        FB.TestSetLoggedIn(null);
      }
      Assert.Empty(EngineHost.Exceptions);
    }

    // A TEST build in a web player: the page's script is the test.
    private GameObject StartWebPlayer ()
    {
      game.Start(game.NewDataPath());
      EngineHost.Platform = RuntimePlatform.WindowsWebPlayer;
      GameContainer.Config.BuildType = BuildType.TEST;
      return GameObject.Find("_GameContainer");
    }

    private static bool PageAsked (string script)
    {
      return System.Array.Exists(EngineHost.ExternalCalls, call => call.Contains(script));
    }

    private static GameObject Hint ()
    {
      return GameObject.Find("/UI Root/PopupCamera/TutorialAssistancePopupView(Clone)");
    }

    // The server fills the first ship's storages and tells the client, as collecting gold would.
    // Sends a packet as another game client would.
    private static void Send (TcpClient client, Toolbox.Network.Packets.Packet packet)
    {
      ServerPacketFactory packetFactory = new ServerPacketFactory();
      ByteBuffer buffer = ByteBuffer.allocate(short.MaxValue);
      packet.SetPacketId(packetFactory.GetPacketId(packet));
      packet.WritePacket(packetFactory.Protocol, buffer);
      client.GetStream().Write(buffer.array(), 0, buffer.Limit);
    }
  }
}
