/*
 * Drives the player program through its social screens: the mailbox's daily reward mail, ally
 * invitations (sent, refused, cancelled, accepted, declined), an ally's details and war, and a
 * planet's leaderboard. Each test clicks and types on the screens, then checks the client's state
 * through GameContainer.Player and the server's through its Account objects, ending with no engine
 * exceptions. To act as a second player, a test quits and starts again on that player's data path.
 * The private helpers create a player or open a screen and wait until it can take input.
 */
using System.Linq;
using GameServer;
using Mech.GameData;
using Mech.Model.Galaxy;
using Mech.Model.Mailbox;
using Player;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// Allies, the mailbox, the leaderboard and other players' details, as the player program runs
  /// them against the game server stand-in.
  /// </summary>
  public class SocialTests : IClassFixture<GameDriver>
  {
    /// <summary>
    /// xUnit creates one GameDriver for this class and hands it to every test, so its server and
    /// accounts outlive each test; players here are started on data paths from NewDataPath.
    /// </summary>
    private readonly GameDriver game;

    public SocialTests (GameDriver game)
    {
      this.game = game;
    }

    [Fact]
    public void MailboxShowsTheDailyRewardMailAndAcceptingItCreditsItsAttachments ()
    {
      // The server-side account, so the test can check the mail both as stored on the server and
      // as shown.
      Account account = StartWithMailbox("Mailer");
      MailState mail = account.Mails.Single();
      Assert.Equal(MailType.DAILY_REWARD, mail.Type);
      Assert.True(mail.Credits > 0);
      // Gold on the ship before accepting, the base for the expected total.
      int gold = GameContainer.Player.SelectedShip.GoldInStorages;

      Click("btn_rewards");
      WaitFor(() => Active("lbl_reward_1") != null);
      // The "#,##" format groups thousands; in a culture using commas, 1500 credits reads "1,500".
      // It would give an empty string for zero, which the check on Credits rules out.
      Assert.Equal(mail.Credits.ToString("#,##"), Label("lbl_reward_1"));
      Assert.Equal("Accept", Label("lbl_btn_ok"));
      // Showing a mail marks it read on the server too.
      WaitFor(() => !mail.Unread);

      Click("btn_ok");
      WaitFor(() => Active("btn_ok") == null);
      Assert.Empty(account.Mails);
      Assert.Empty(GameContainer.Player.MailBox.Mails);
      // The mail's credits are added to the ship's storages: with 100 gold and a 50-credit mail,
      // both the ship and the label show 150.
      Assert.Equal(gold + mail.Credits, GameContainer.Player.SelectedShip.GoldInStorages);
      // The credits label reads "gold/capacity", so only the part before the slash is checked.
      Assert.StartsWith(gold + mail.Credits + "/", Label("lbl_credits"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RewardMailWhoseCreditsDoNotFitStaysInTheMailbox ()
    {
      Account account = StartWithMailbox("Hoarder");
      MailState mail = account.Mails.Single();
      Click("btn_rewards");
      WaitFor(() => Active("btn_ok") != null);
      // The storages fill up on the server before the player accepts.
      GoldStorageState storage = account.Ships[0].Storages.Single();
      // Sets the one storage to the ship's whole capacity, leaving no room for the mail's credits.
      storage.Gold = (int)GameContainer.Player.SelectedShip.GoldStoragesCapacity;

      Click("btn_ok_all");
      // Nothing on screen changes to wait for, so the engine runs for a fixed span before the
      // checks.
      EngineHost.RunFor(1);
      // The same mail object is still on the server, neither removed nor replaced.
      Assert.Same(mail, account.Mails.Single());
      Assert.Single(GameContainer.Player.MailBox.Mails);
      Assert.NotNull(Active("btn_ok"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void InvitedPlayerAcceptsTheInvitationViewsTheAllysDetailsAndJoinsHisWar ()
    {
      // Alice is created and quits first, so her account id exists when Bob invites her.
      string alicePath = game.NewDataPath();
      string aliceId = NewPlayer("Alice", alicePath);
      Quit();

      // Bob is in the war, so that Alice can join it beside him.
      LeaderboardTests.JoinWar(game, "Bob");
      // Bob's side, which Alice must end up on after joining.
      Faction bobSide = GameContainer.Player.GalacticWar.Side;
      Click("btn_back");
      WaitFor(MainMenuShown);
      OpenAllies("btn_allies");
      // A name that no account has is refused.
      Invite("Nobody");
      WaitFor(() => Active("Close") != null);
      Assert.Equal("Error while inviting ally ERROR", Label("Message"));
      Click("Close");
      // A refused invitation leaves nothing in the sent list.
      Assert.Empty(GameContainer.Player.PlayerAllies.AlliesSent);

      // The pending tab lists sent invitations; the one to Alice appears there with a cancel
      // button.
      Click("btn_pending");
      // The six backspace characters, as many as "Nobody" has letters, come before the id so the
      // field holds just the id if the refused name is still in it.
      Invite("\b\b\b\b\b\b" + aliceId);
      WaitFor(() => Active("lbl_ally_name") != null);
      Assert.Equal("Alice", Label("lbl_ally_name"));
      Assert.NotNull(Active("btn_cancel"));
      // Bob quits so that Alice can start on her own data path.
      Quit();

      // Alice sees the invitation on the main menu's badge and accepts it.
      game.Start(alicePath);
      WaitFor(() => MainMenuShown() && Active("btn_ally_notification") != null);
      // The badge counts the one received invitation.
      Assert.Equal("1", Label("lbl_allies_notifications"));
      OpenAllies("btn_ally_notification");
      WaitFor(() => Active("btn_accept") != null);
      Assert.Equal("Bob", Label("lbl_ally_name"));
      Click("btn_accept");
      // The acceptance has gone through once Bob is in Alice's ally list; then the received list
      // is empty and the badge gone.
      WaitFor(() => GameContainer.Player.PlayerAllies.Allies.Count == 1);
      Assert.Empty(GameContainer.Player.PlayerAllies.AlliesReceived);
      Assert.Null(Active("btn_ally_notification"));

      Click("btn_allies");
      WaitFor(() => Active("btn_details") != null);
      Assert.Equal("Bob", Label("lbl_ally_name"));
      Click("btn_details");
      WaitFor(() => Active("lbl_mech_name") != null);
      // The loading group is hidden once the ally's details have arrived.
      Assert.Null(Active("grp_loading_details"));
      Assert.Equal("Bob", Label("lbl_ally_name"));
      Assert.Equal("Mech 1", Label("lbl_mech_name"));
      // Bob has one mech, shown as the first of one.
      Assert.Equal("Mech 1/1", Label("lbl_mech_number"));
      Click("btn_join");
      WaitFor(() => Active("JoinedWarPopup(Clone)") != null);
      Assert.Equal(bobSide, GameContainer.Player.GalacticWar.Side);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CancelledAndDeclinedInvitationsLeaveBothPlayersLists ()
    {
      string carolPath = game.NewDataPath();
      string carolId = NewPlayer("Carol", carolPath);
      Quit();
      string davePath = game.NewDataPath();
      string daveId = NewPlayer("Dave", davePath);
      // The server-side accounts, whose invitation lists are checked beside the client's.
      Account dave = game.Server.Accounts.Find(daveId);
      Account carol = game.Server.Accounts.Find(carolId);

      // Dave invites Carol and takes the invitation back.
      OpenAllies("btn_allies");
      Click("btn_pending");
      Invite(carolId);
      // The cancel button appears once the invitation is listed under pending.
      WaitFor(() => Active("btn_cancel") != null);
      Click("btn_cancel");
      WaitFor(() => Active("btn_cancel") == null);
      Assert.Empty(GameContainer.Player.PlayerAllies.AlliesSent);
      // Cancelling also removes the invitation from Carol's received list on the server.
      Assert.Empty(carol.ReceivedInvitations);
      Quit();

      // Carol invites Dave, who declines.
      game.Start(carolPath);
      WaitFor(MainMenuShown);
      OpenAllies("btn_allies");
      Invite(daveId);
      // Waits on the server's record, not the screen, so the invitation exists before Carol quits
      // and Dave starts.
      WaitFor(() => carol.SentInvitations.Count == 1);
      Quit();
      game.Start(davePath);
      WaitFor(MainMenuShown);
      // Dave has a received invitation, so he opens the allies screen from the notification badge.
      OpenAllies("btn_ally_notification");
      WaitFor(() => Active("btn_decline") != null);
      Click("btn_decline");
      WaitFor(() => Active("btn_decline") == null);
      Assert.Empty(GameContainer.Player.PlayerAllies.AlliesReceived);
      Assert.Empty(GameContainer.Player.PlayerAllies.Allies);
      // Declining clears Carol's sent list and makes neither player an ally.
      Assert.Empty(carol.SentInvitations);
      Assert.Empty(carol.Allies);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PlanetLeaderboardRanksOnlyThePointsWonOnThatPlanet ()
    {
      // Carol joins and quits; Dave joins and stays as the one playing.
      Account carol = LeaderboardTests.JoinWar(game, "Carol");
      Quit();
      Account dave = LeaderboardTests.JoinWar(game, "Dave");
      GalacticWarHandler wars = game.Server.GalacticWars;
      // The ids of the planets in conflict; the test needs at least two of them.
      int[] planetIds = wars.War.Planets.Values.Where(planet => planet.Status == GalacticPlanetsStatus.IN_CONFLICT).Select(planet => planet.PlanetId).ToArray();
      // Carol wins 20 points on the first planet and Dave 40 on the second.
      wars.AddFactionPoints(carol, planetIds[0], 20);
      wars.AddFactionPoints(dave, planetIds[1], 40);

      Assert.True(UICamera.Click(GameObject.Find(LeaderboardTests.MapPath + "SlideableMap/Planet_" + planetIds[0] + "/btn_select_planet")));
      WaitFor(() => Active("subview_planet_info") != null);
      Assert.True(UICamera.Click(GameObject.Find("/UI Root/Camera/GalacticWarUI2D(Clone)/subview_planet_info/btn_rankings")));
      // Only one row is expected: Dave's 40 points were won on another planet.
      WaitFor(() => LeaderboardTests.Rows().Length == 1);
      Assert.Equal(new[] { "1 Carol 20" }, LeaderboardTests.Rows());
      // Dave has no points on this planet, so his own rank shows "-".
      Assert.Equal("-", LeaderboardTests.Label("grp_your_ranking/lbl_rank_yellow"));
      Assert.Equal("Planet", LeaderboardTests.Label("popup_leaderboard_type"));
      Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// A new player on the main menu, its daily rewards popup closed; returns its account id.
    /// </summary>
    private string NewPlayer (string playerName, string dataPath)
    {
      game.StartAsNewPlayer(playerName, dataPath);
      // The daily rewards popup shows on a new player's first start and must be closed to reach
      // the main menu.
      WaitFor(() => Active("btn_close") != null);
      Click("btn_close");
      return GameContainer.CurrentProfile.UserId;
    }

    private static void OpenAllies (string button)
    {
      Click(button);
      // The allies screen can take input once its account id field is active.
      WaitFor(() => Active("input_ally_acc_id") != null);
      // The screen runs a little longer so it settles before the test types.
      EngineHost.RunFor(0.2);
    }

    private static void Invite (string accountId)
    {
      // Type returns text starting with "typed" when the field took the input.
      Assert.StartsWith("typed", Commands.Type("input_ally_acc_id", accountId));
      Click("btn_invite");
    }

    /// <summary>
    /// A new player, whose first login of the day brought the daily reward mail, closes the daily
    /// rewards popup and opens the mailbox from the main menu.
    /// </summary>
    private Account StartWithMailbox (string playerName)
    {
      game.StartAsNewPlayer(playerName, game.NewDataPath());
      // Read right after the start, since the mail to be checked is already on this account.
      Account account = game.LoggedInAccount();
      WaitFor(() => Active("btn_close") != null);
      Click("btn_close");
      Click("btn_more_mail");
      // Waits for both the mail list and the rewards tab button before the helper returns.
      WaitFor(() => Active("uilist_mails") != null && Active("btn_rewards") != null);
      // The war tab's list settles before the player switches tabs.
      EngineHost.RunFor(0.2);
      return account;
    }
  }
}
