/*
 * Drives the game client through the shared GameDriver to exercise the main menu's panels and
 * popups, each test starting a new player on its own data path and restarting on that path when it
 * needs persisted state. Each test clicks elements by name, lets the engine host run until a state
 * appears, then checks labels, player and server state, and that the engine recorded no
 * exceptions. The static DismissAchievements flag is off while each test runs and back on
 * afterwards. Service<T> takes the running game's services from the scene's injector. Facebook
 * test flags set by a test are reset in its finally block.
 */
using System;
using System.Linq;
using Mech.Facebook;
using Mech.GameData;
using Mech.Model.Player.Settings;
using Mech.Model.Galaxy;
using Mech.Model.Mailbox;
using Mech.Util.Profiling.View;
using Player;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The main menu's panels and popups (settings, log out, FAQ, help, invite, achievements,
  /// Facebook, prologue, music, profiling, dev login), run as a new player runs them.
  /// </summary>
  public class MainMenuPanelsTests : IClassFixture<GameDriver>, IDisposable
  {
    private readonly GameDriver game;

    // These tests read the achievement popups themselves.
    public MainMenuPanelsTests (GameDriver game)
    {
      this.game = game;
      DismissAchievements = false;
    }

    /// <summary>
    /// xUnit disposes each test's class instance after the test, so the flag is true again before
    /// any other test class uses the shared driver.
    /// </summary>
    public void Dispose ()
    {
      DismissAchievements = true;
    }

    /// <summary>
    /// A bare object with one injectable field, letting Service&lt;T&gt; reuse the injector's field
    /// injection to fetch any bound service.
    /// </summary>
    private class Holder<T>
    {
      [Inject]
      public T Value;
    }

    // A service of the running game, as the injector hands it to the views.
    private static T Service<T> ()
    {
      Holder<T> holder = new Holder<T>();
      // GameObject.Find returns null when no Injector exists, which makes GetComponent throw, so
      // this works only after the game has started.
      GameObject.Find("Injector").GetComponent<Injector>().InjectDependencies(holder);
      return holder.Value;
    }

    /// <summary>
    /// The data path is returned so a test can restart the same profile later with
    /// game.Start(dataPath).
    /// </summary>
    private string StartAtMainMenu (string playerName)
    {
      string dataPath = game.NewDataPath();
      game.StartAsNewPlayer(playerName, dataPath);
      // A new player's first login shows the daily rewards popup over the main menu.
      WaitFor(() => Active("btn_collect") != null);
      Click("btn_close");
      // Waiting until the popup is gone makes sure later clicks reach the main menu and not the
      // popup.
      WaitFor(() => Active("btn_collect") == null);
      return dataPath;
    }

    // As the player process ends: the server sees the player go offline.
    private void QuitAndCloseTheConnection ()
    {
      // The account is taken while the client is still logged in, before Quit.
      GameServer.Account account = game.LoggedInAccount();
      Quit();
      Service<Toolbox.Network.Connection>().Disconnect();
      // SpinUntil polls on the test thread for up to 5000 ms and returns false on timeout, so the
      // assert fails if the server still holds a session after five seconds.
      Assert.True(System.Threading.SpinWait.SpinUntil(() => game.Server.SessionOf(account) == null, 5000));
    }

    private static void OpenPanel (string button, string element)
    {
      Click(button);
      // Besides the element, this waits for UIElement.GlobalEnabledCounter to be zero again, so
      // the panel's opening no longer blocks the GUI when the test clicks in it.
      WaitFor(() => Active(element) != null && UIElement.GlobalEnabledCounter == 0);
    }

    [Fact]
    public void HelpPopupShowsItsTopicsOnTapAndCloses ()
    {
      StartAtMainMenu("Helped");

      Click("btn_help_main_menu");
      // The non-empty description means the popup has filled its text, not just shown its buttons.
      WaitFor(() => Active("btn_credits") != null && Label("lbl_help_desc") != "");
      Assert.Equal("Tap a topic to learn more.", Label("lbl_help_desc"));
      Assert.Null(Active("grp_credits"));
      Click("btn_credits");
      // A tenth of a second lets the engine switch the shown group before the labels are read.
      EngineHost.RunFor(0.1);
      Assert.Equal("About the menu credits.", Label("grp_credits"));
      Assert.Null(Active("lbl_help_desc"));
      Click("btn_ships");
      // Choosing another topic hides the group of the previous one.
      Assert.Null(Active("grp_credits"));
      Assert.NotNull(Active("grp_ships"));
      Click("btn_close");
      WaitFor(() => Active("btn_ships") == null);
      Assert.Empty(EngineHost.Exceptions);
    }
  
    [Fact]
    public void SettingsShowTheAccountKeepTheSoundSwitchAndEndARefusedFacebookSignIn ()
    {
      string dataPath = StartAtMainMenu("Settled");
      OpenPanel("btn_settings", "btn_toggle_sound");
      // The account fields show the current profile's id and password.
      Assert.Equal(GameContainer.CurrentProfile.UserId, Label("input_acc_id"));
      Assert.Equal(GameContainer.CurrentProfile.Password, Label("input_password"));
      Assert.Equal("Enabled", Label("lbl_volume_state"));

      Click("btn_toggle_sound");
      Assert.Equal("Disabled", Label("lbl_volume_state"));
      // Turning the sound off mutes the whole AudioListener, not only the label.
      Assert.Equal(0f, AudioListener.volume);

      // The Facebook stand-in never signs in: the refusal is shown and the panel stays unlinked.
      Click("btn_connect_with_fb");
      WaitFor(() => Active("Message") != null);
      Assert.StartsWith("Couldn't login to facebook", Label("Message"));
      Click("Close");
      Assert.NotNull(Active("grp_not_connected_with_fb"));
      Assert.Null(Active("grp_connected_with_fb"));
      Click("btn_hide");
      WaitFor(() => Active("btn_toggle_sound") == null);

      // The sound stays off at the next start.
      Quit();
      game.Start(dataPath);
      WaitFor(MainMenuShown);
      // The same data path keeps the muted volume across a restart, before the settings panel is
      // even opened.
      Assert.Equal(0f, AudioListener.volume);
      OpenPanel("btn_settings", "btn_toggle_sound");
      Assert.Equal("Disabled", Label("lbl_volume_state"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LogOutAfterItsConfirmationClearsTheSavedProfileAndQuitsSoTheNextStartShowsTheLogin ()
    {
      string dataPath = StartAtMainMenu("Leaving");
      OpenPanel("btn_settings", "btn_log_out");

      // Cancelled: still logged in, the profile kept.
      Click("btn_log_out");
      WaitFor(() => Active("No") != null);
      Assert.Equal("Do you really want to log out?", Label("Message"));
      Click("No");
      // Runs a while so that a quit, had one been requested, would show before the checks.
      EngineHost.RunFor(0.3);
      Assert.False(EngineHost.QuitRequested);
      // PlayerPrefs key PlayerProfileId_0 holds the saved profile; cancelling keeps it, confirming
      // deletes it.
      Assert.True(PlayerPrefs.HasKey("PlayerProfileId_0"));
      Assert.NotNull(Active("btn_log_out"));

      Click("btn_log_out");
      WaitFor(() => Active("Yes") != null);
      Click("Yes");
      WaitFor(() => EngineHost.QuitRequested);
      Assert.False(PlayerPrefs.HasKey("PlayerProfileId_0"));

      game.Start(dataPath);
      // With the profile gone, the same data path starts at account creation and no player is
      // loaded.
      WaitFor(() => Active("btn_new_account") != null);
      Assert.Null(GameContainer.Player);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PlayerSettingsAreKeptByTheServerAndComeBackAtTheNextLogin ()
    {
      string dataPath = StartAtMainMenu("Painter");
      Service<PlayerSettingsManager>().SetPlayerSetting(PlayerSettingKey.COLOR_SLOT_2, 0x3366CC);
      // Gives the setting time to reach the server before the client quits.
      EngineHost.RunFor(0.3);
      Quit();

      game.Start(dataPath);
      WaitFor(MainMenuShown);
      Assert.Equal(0x3366CC, GameContainer.Player.PlayerSettings.Get<int>(PlayerSettingKey.COLOR_SLOT_2));
      // COLOR_SLOT_3 was never set, so Get returns the passed default -5; only the changed slot
      // came back from the server.
      Assert.Equal(-5, GameContainer.Player.PlayerSettings.Get(PlayerSettingKey.COLOR_SLOT_3, -5));
    }

    [Fact]
    public void FaqListsTheQuestionsOfTheEnglishFileAndShowsTheAnswerOfTheTappedOne ()
    {
      StartAtMainMenu("Curious");
      OpenPanel("btn_faq", "lbl_answer");
      WaitFor(() => Active("btn_question") != null);
      // The questions list holds 27 children once filled.
      Assert.Equal(27, Active("uilist_questions").transform.childCount);
      Assert.Equal("Question 3", Commands.Find("lbl_question", 3).GetComponent<UILabel>().text);

      // Commands.Click returns a report starting with "clicked" when the click reached its target.
      Assert.StartsWith("clicked", Commands.Click("btn_question 3"));
      Assert.Equal("Answer 3", Label("lbl_answer"));
      Click("btn_hide");
      WaitFor(() => Active("lbl_answer") == null);
      Assert.NotNull(Active("btn_faq"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void InvitePanelShowsTheUserIdAndTheReferralCountAndEachChannelDoesWhatTheCodeDoesOnAndroid ()
    {
      string dataPath = StartAtMainMenu("Inviter");
      string userId = GameContainer.CurrentProfile.UserId;
      Quit();

      // A new player who names the inviter as referrer.
      game.Start(game.NewDataPath());
      WaitFor(() => Active("btn_new_account") != null);
      Click("btn_new_account");
      Commands.Type("input_player_name", "Invited");
      // The referrer field takes the first player's user id, which the first player's invite panel
      // then counts.
      Commands.Type("input_reffered_id", userId);
      Click("btn_create");
      WaitFor(MainMenuShown);
      Quit();

      game.Start(dataPath);
      WaitFor(MainMenuShown);
      OpenPanel("btn_invite", "lbl_referrals_cnt");
      Assert.Equal(userId, Label("lbl_user_id"));
      Assert.Equal("1", Label("lbl_referrals_cnt"));

      // Facebook's dialog (the stand-in cancels it) and Kongregate's (web only) show nothing here.
      Click("btn_invite_via_fb");
      Click("btn_invite_via_kongregate");
      EngineHost.RunFor(0.2);
      Assert.Null(Active("Message"));
      // No page script was called, since neither channel reached the outside.
      Assert.Empty(EngineHost.ExternalCalls);
      Click("btn_invite_via_email");
      WaitFor(() => Active("Message") != null);
      // Only the email channel answers, with its message popup.
      Assert.Equal("Not implemented yet.", Label("Message"));
      Assert.Empty(EngineHost.Exceptions);
    }
  
    [Fact]
    public void AchievementsPanelMarksTheNewOnesAndAReferralCompletesRecruiterWithItsPopupAndReward ()
    {
      string dataPath = StartAtMainMenu("Achiever");
      string userId = GameContainer.CurrentProfile.UserId;

      // The first time, every achievement that needs no other is new, once.
      OpenPanel("btn_achievements", "lbl_rank");
      WaitFor(() => Active("lbl_name") != null);
      // Counts the localized entries under the achievements list: 19.
      Assert.Equal(19, Active("uilist_achievements").GetComponentsInChildren<HBLocalize>().Length);
      Assert.NotNull(Active("lbl_new"));
      Click("btn_hide");
      WaitFor(() => Active("lbl_rank") == null);
      // Reopening the panel shows no new marks, since the first opening marked them seen.
      OpenPanel("btn_achievements", "lbl_rank");
      WaitFor(() => Active("lbl_name") != null);
      Assert.Null(Active("lbl_new"));
      // The server must see this player offline before the referred player is created.
      QuitAndCloseTheConnection();

      // Another player names this one as referrer: Recruiter (referral_achievement, 10 diamonds).
      game.Start(game.NewDataPath());
      WaitFor(() => Active("btn_new_account") != null);
      Click("btn_new_account");
      Commands.Type("input_player_name", "Referred");
      Commands.Type("input_reffered_id", userId);
      Click("btn_create");
      WaitFor(MainMenuShown);
      Quit();

      game.Start(dataPath);
      // The completed achievement's popup appears right after the next login, before the main menu
      // is usable.
      WaitFor(() => Active("lbl_achievement_name") != null);
      Assert.Equal("Recruiter", Label("lbl_achievement_name"));
      Assert.Equal("10", Label("lbl_reward_1"));
      Assert.Null(Active("btn_fb_brag"));
      Click("btn_close");
      WaitFor(MainMenuShown);
      // Recruiter has id 11 and is the only completed achievement.
      Assert.Equal(new[] { 11 }, GameContainer.Player.PlayerAchievements.CompletedAchievementIds);
      // The diamond label shows 20, which is the reward of 10 added to a balance of 10.
      Assert.Equal("20", Label("lbl_diamonds"));

      OpenPanel("btn_achievements", "lbl_rank");
      // Setting the popup list's selection directly switches the list to completed achievements.
      Commands.Find("popup_achievement_type", 1).GetComponent<UIEnhancedPopupList>().selection = "Completed";
      WaitFor(() => Active("lbl_name") != null);
      Assert.Equal("Recruiter", Label("lbl_name"));
      Assert.Equal("Completed", Label("lbl_state"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BuildingANewCollectorCompletesBuilderWhosePopupFollowsTheBuildAndWhoseRewardIsPaid ()
    {
      StartAtMainMenu("Constructor");
      // Gold is read before building so the cost and reward can be checked against it.
      int gold = GameContainer.Player.Ships[0].GoldInStorages;
      Click("CollectorButton1");
      WaitFor(() => Active("btn_credits_build") != null);
      Click("btn_credits_build");
      // The second collector and an unblocked GUI mean the build has finished.
      WaitFor(() => GameContainer.Player.Ships[0].GoldCollectors.Count == 2 && UIElement.GlobalEnabledCounter == 0);
      // Builder (build_achievement, 500 credits) waits for the facility's popup to close.
      Assert.Null(Active("lbl_achievement_name"));
      Click("btn_close");
      WaitFor(() => Active("lbl_achievement_name") != null);
      Assert.Equal("Builder", Label("lbl_achievement_name"));
      Assert.Equal("500", Label("lbl_reward_1"));
      Click("btn_close");
      WaitFor(() => Active("lbl_achievement_name") == null);
      Assert.Equal(new[] { 1 }, GameContainer.Player.PlayerAchievements.CompletedAchievementIds);
      // The build cost and the reward both touch the first ship's storages: with 1000 gold before,
      // 1000 - 150 + 500 = 1350.
      Assert.Equal(gold - 150 + 500, GameContainer.Player.Ships[0].GoldInStorages);

      // The first completion reaches the next rank, whose credits come by mail.
      WaitFor(() => Active("lbl_rank_name") != null);
      Assert.Equal("MAJOR", Label("lbl_rank_name"));
      Assert.Equal("125", Label("lbl_credit_reward"));
      // The rank's 125 credits arrive as a mail of type ACHIEVEMENT_RANK_REWARD rather than being
      // added at once.
      WaitFor(() => GameContainer.Player.MailBox.Mails.Any(mail => mail.type == MailType.ACHIEVEMENT_RANK_REWARD && mail.creditsAttached == 125));
      Click("btn_close");
      WaitFor(() => Active("lbl_rank_name") == null);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SignedInToFacebookTheConnectReachesTheServerWhichRefusesItAndAPostedWallPostIsReportedAndMeetsReporter ()
    {
      StartAtMainMenu("Poster");
      // Sets a Facebook configuration whose FbAppName equals FBSettings.AppName; its other fields
      // are left empty.
      GameContainer.Config.FacebookConfigs = new[] { new MechConfig.FacebookConfiguration { FbAppName = FBSettings.AppName, GameTitle = "", StaticContentLocation = "", OpenGraphObjectsLocation = "" } };
      // FB's test flags are static, so the finally block resets them even if an assert fails.
      try
      {
        // Signed out, a wall post opens no feed dialog.
        Service<FacebookService>().WallPost_BattleVictory();
        // A counter of zero means no dialog blocked the GUI.
        Assert.Equal(0, UIElement.GlobalEnabledCounter);

        FB.TestSetLoggedIn("test-token");
        OpenPanel("btn_settings", "btn_connect_with_fb");
        Click("btn_connect_with_fb");
        WaitFor(() => Active("Message") != null);
        Assert.Equal("Error while connecting to Facebook: Facebook sign-in is not available", Label("Message"));
        // The token from the sign-in stays in the game state even though the server refused the
        // connection.
        Assert.Equal("test-token", GameContainer.GameStateInfo.AuthToken);
        Click("Close");
        Assert.NotNull(Active("grp_not_connected_with_fb"));
        Click("btn_hide");
        WaitFor(() => Active("btn_connect_with_fb") == null);

        // A cancelled feed dialog gives the screen back and reports nothing.
        Service<FacebookService>().WallPost_BattleVictory();
        Assert.Equal(0, UIElement.GlobalEnabledCounter);
        EngineHost.RunFor(0.3);
        Assert.Null(Active("lbl_achievement_name"));

        // With TestPostFeeds on, the feed dialog posts, which reports the post and completes
        // Reporter (id 19).
        FB.TestPostFeeds = true;
        Service<FacebookService>().WallPost_BattleVictory();
        WaitFor(() => Active("lbl_achievement_name") != null);
        Assert.Equal("Reporter", Label("lbl_achievement_name"));
        Assert.Null(Active("btn_fb_brag"));
        Assert.Equal(new[] { 19 }, GameContainer.Player.PlayerAchievements.CompletedAchievementIds);
        Assert.Empty(EngineHost.Exceptions);
      }
      finally
      {
        FB.TestPostFeeds = false;
        FB.TestSetLoggedIn(null);
      }
    }
  
    [Fact]
    public void PrologueShowsAtTheFirstLoginScreenOnly ()
    {
      string dataPath = game.NewDataPath();
      game.Start(dataPath);
      WaitFor(() => Active("btn_new_account") != null);
      // The prologue object exists only at the first start of a data path; the second start of the
      // same path lacks it.
      Assert.NotNull(GameObject.Find("/UI Root/Camera/Prologue_01(Clone)"));
      Quit();

      game.Start(dataPath);
      WaitFor(() => Active("btn_new_account") != null);
      Assert.Null(GameObject.Find("/UI Root/Camera/Prologue_01(Clone)"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MusicSwitchesBetweenTheMainMenuAndTheGalaxyMap ()
    {
      StartAtMainMenu("Listener");
      AudioSource music = GameObject.Find("_AudioManager").GetComponent<AudioSource>();
      WaitFor(() => music.clip != null);
      Assert.Equal("MainMenuMusic", music.clip.name);
      Assert.True(music.isPlaying);

      Click("btn_join_war");
      WaitFor(() => GameContainer.Player.GalacticWar.Side != Faction.NONE);
      // Joining the war leaves the galaxy map with its own music playing.
      WaitFor(() => Active("grp_galactic_map") != null && music.clip.name == "GalaxyMapMusic");

      // Back at the main menu, its music fades back in.
      while (Active("Close") != null || Active("btn_close") != null)
      {
        Click(Active("Close") != null ? "Close" : "btn_close");
      }
      Click("btn_back");
      WaitFor(() => MainMenuShown() && music.clip.name == "MainMenuMusic");
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FourQuickTapsOpenTheProfilingViewWithItsLists ()
    {
      StartAtMainMenu("Profiler");

      // Taps too slow are not counted.
      for (int i = 0; i < 4; i++)
      {
        Click("btn_ship");
        EngineHost.RunFor(0.3);
      }
      Assert.Null(Active("DetailsList"));

      // The same four taps 0.05 s apart open the view.
      for (int i = 0; i < 4; i++)
      {
        Click("btn_ship");
        EngineHost.RunFor(0.05);
      }
      WaitFor(() => Active("DetailsList") != null);
      // The FPS label keeps its "{0}" template until the view's first update fills it.
      WaitFor(() => Label("FPS") != "FPS {0}");
      Assert.StartsWith("FPS ", Label("FPS"));

      // The second tab: the scene's game objects, largest first, the first hundred.
      Click("TabButton 2");
      // Empty lines, such as a trailing newline, are dropped before counting.
      string[] objects = Label("DetailsList").Split('\n', StringSplitOptions.RemoveEmptyEntries);
      Assert.Equal(100, objects.Length);
      // Each line is a green-tagged entry: a name, a number in brackets, and memory shown as
      // 0.00MB.
      Assert.All(objects, line => Assert.Matches(@"^\[00FF00\].+ \[\d+\] Memory: 0\.00MB\[-\]$", line));
      Click("Close");
      WaitFor(() => Active("DetailsList") == null);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DevLoginLogsInWithAStoredProfileAndCreatesANewOne ()
    {
      game.StartAsNewPlayer("Stored", game.NewDataPath());
      PlayerProfile stored = GameContainer.CurrentProfile;
      Quit();

      game.Start(game.NewDataPath());
      WaitFor(() => Active("btn_new_account") != null);
      // The stored profile is added to a fresh data path so the dev login lists it.
      Service<PlayerProfileService>().AddProfile(stored);
      Service<MechGuiService>().EnableDevLoginGUI();
      WaitFor(() => Active("UserList") != null);
      UIEnhancedPopupList users = Active("UserList").GetComponent<UIEnhancedPopupList>();
      // The list shows the stored profiles' ids followed by the entry for a new profile.
      Assert.Equal(new object[] { stored.UserId, "Create new profile" }, users.items);
      users.selection = stored.UserId;
      Click("Start");
      WaitFor(MainMenuShown);
      Assert.Equal("Stored", GameContainer.Player.PlayerName);
      Quit();

      game.Start(game.NewDataPath());
      WaitFor(() => Active("btn_new_account") != null);
      Service<MechGuiService>().EnableDevLoginGUI();
      WaitFor(() => Active("UserList") != null);
      // With no stored profiles, the dev login preselects creating a new profile.
      Assert.Equal("Create new profile", Active("UserList").GetComponent<UIEnhancedPopupList>().selection);
      Click("Start");
      WaitFor(MainMenuShown);
      Assert.Equal("Lazy Dev", GameContainer.Player.PlayerName);
      // The created profile is saved as PlayerProfileId_0, as a normal login would save it.
      Assert.Equal(GameContainer.CurrentProfile.UserId, PlayerPrefs.GetString("PlayerProfileId_0"));
      Assert.Empty(EngineHost.Exceptions);
    }
  }
}
