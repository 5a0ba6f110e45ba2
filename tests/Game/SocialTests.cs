using System.Linq;
using GameServer;
using Mech.GameData;
using Mech.Model.Mailbox;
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
    private readonly GameDriver game;

    public SocialTests (GameDriver game)
    {
      this.game = game;
    }

    [Fact]
    public void MailboxShowsTheDailyRewardMailAndAcceptingItCreditsItsAttachments ()
    {
      Account account = StartWithMailbox("Mailer");
      MailState mail = account.Mails.Single();
      Assert.Equal(MailType.DAILY_REWARD, mail.Type);
      Assert.True(mail.Credits > 0);
      int gold = GameContainer.Player.SelectedShip.GoldInStorages;

      Click("btn_rewards");
      WaitFor(() => Active("lbl_reward_1") != null);
      Assert.Equal(mail.Credits.ToString("#,##"), Label("lbl_reward_1"));
      Assert.Equal("Accept", Label("lbl_btn_ok"));
      // Showing a mail marks it read on the server too.
      WaitFor(() => !mail.Unread);

      Click("btn_ok");
      WaitFor(() => Active("btn_ok") == null);
      Assert.Empty(account.Mails);
      Assert.Empty(GameContainer.Player.MailBox.Mails);
      Assert.Equal(gold + mail.Credits, GameContainer.Player.SelectedShip.GoldInStorages);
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
      storage.Gold = (int)GameContainer.Player.SelectedShip.GoldStoragesCapacity;

      Click("btn_ok_all");
      EngineHost.RunFor(1);
      Assert.Same(mail, account.Mails.Single());
      Assert.Single(GameContainer.Player.MailBox.Mails);
      Assert.NotNull(Active("btn_ok"));
      Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// A new player, whose first login of the day brought the daily reward mail, closes the daily
    /// rewards popup and opens the mailbox from the main menu.
    /// </summary>
    private Account StartWithMailbox (string playerName)
    {
      game.StartAsNewPlayer(playerName, game.NewDataPath());
      Account account = game.Server.Accounts.Find(GameContainer.CurrentProfile.UserId);
      WaitFor(() => Active("btn_close") != null);
      Click("btn_close");
      Click("btn_more_mail");
      WaitFor(() => Active("uilist_mails") != null && Active("btn_rewards") != null);
      // The war tab's list settles before the player switches tabs.
      EngineHost.RunFor(0.2);
      return account;
    }
  }
}
