using System;
using System.Collections.Generic;
using GameServer;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.StaticData;
using MilaDex.Toolbox.Util;
using Player;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The ship economy on the main menu, as a new player runs it against the game server stand-in:
  /// collecting gold, building and upgrading, instant builds, the building queue, more ships,
  /// tokens. Where a job needs more gold, diamonds or time than a new player has, the test gives
  /// the account what it would have earned and tells the client, as the server does.
  /// </summary>
  public class ShipEconomyTests : IClassFixture<GameDriver>
  {
    private const long HOUR_MS = 3600000;

    private readonly GameDriver game;

    public ShipEconomyTests (GameDriver game)
    {
      this.game = game;
    }

    [Fact]
    public void CollectingMovesTheCollectorsGoldIntoTheStoragesUpToTheirFreeSpace ()
    {
      StartNewPlayer("Collector");
      GoldCollectorState collector = ShipState().Collectors[0];
      Assert.Null(Active("btn_collect"));

      // An hour at level 1 (200 an hour) fills the collector with 200: collected from its HUD.
      Produce(collector, 1);
      WaitFor(() => Active("btn_collect") != null);
      Tap("btn_collect");
      WaitFor(() => Label("lbl_credits") == "700/1500" && Label("lbl_collected_count") == "200");

      // Three more hours fill it to its capacity (600): collected from its slot on the ship.
      Produce(collector, 3);
      WaitFor(() => Ship().GoldCollectors[0].Gold == 600);
      Tap("CollectorButton0");
      WaitFor(() => Label("lbl_credits") == "1300/1500");

      // Only 200 fit into the storage; the rest stays in the collector.
      Produce(collector, 3);
      WaitFor(() => Ship().GoldCollectors[0].Gold == 600);
      Tap("btn_collect");
      WaitFor(() => Label("lbl_credits") == "1500/1500");
      WaitFor(() => Ship().GoldCollectors[0].Gold == 400);
      Assert.Equal(400, (int)collector.Gold);

      // With the storages full, clicking the collector opens its details instead.
      Tap("btn_collect");
      WaitFor(() => Active("ShipFacilityDetailsPopup(Clone)") != null);
      Assert.Equal("Lv. 1", Label("lbl_lvl"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CollectorsStoragesAndTheShipAreBuiltAndUpgradedAndTheNewLevelShowsWhenTheTimeIsUp ()
    {
      StartNewPlayer("Builder");
      Fill();

      // Upgrade the gold storage (600 of 1500): its new capacity counts once the upgrade is done.
      BuildsTakeTwoSeconds(10);
      Tap("StorageButton0");
      Tap("btn_credits_build");
      WaitFor(() => Label("lbl_credits") == "900/1500" && PopupLabel("lbl_time_remaining") != null);
      WaitFor(() => Label("lbl_credits") == "900/4000" && PopupLabel("lbl_lvl") == "Lv. 2");
      ClosePopup();

      // Build a second collector (150), then upgrade it (800). Builder (build_achievement) was
      // earned before, so its reward stays out of the storages.
      game.LoggedInAccount().Achievements.Add(new CompletedAchievement { achievementId = 1 });
      Fill();
      BuildsTakeTwoSeconds(1);
      Tap("CollectorButton1");
      Tap("btn_credits_build");
      WaitFor(() => PopupLabel("lbl_time_remaining") != null);
      WaitFor(() => PopupLabel("lbl_lvl") == "Lv. 1" && Active("grp_idle") != null);
      Assert.Equal(3850, Ship().GoldInStorages);
      BuildsTakeTwoSeconds(15);
      Tap("btn_credits_build");
      WaitFor(() => PopupLabel("lbl_time_remaining") != null);
      WaitFor(() => PopupLabel("lbl_lvl") == "Lv. 2" && Active("grp_idle") != null);
      Assert.Equal(2, ShipState().Collectors[1].Lvl);
      ClosePopup();

      // Upgrade the ship (2000): the finished-ship popup shows the reward, which the server pays.
      Fill();
      BuildsTakeTwoSeconds(30);
      int diamonds = GameContainer.Player.Diamonds;
      Tap("btn_select_ship_1");
      Tap("btn_credits_build");
      ClosePopup();
      WaitFor(() => Active("FinishedShipPopup(Clone)") != null);
      Assert.Equal("5", Label("lbl_reward"));
      WaitFor(() => GameContainer.Player.Diamonds == diamonds + 5);
      Tap("btn_close_popup");
      Assert.Equal("Lv. 2", Label("lbl_ship_lvl_1"));

      // Level 2 allows a second storage (100).
      BuildsTakeTwoSeconds(1);
      Tap("StorageButton1");
      Tap("btn_credits_build");
      WaitFor(() => PopupLabel("lbl_time_remaining") != null);
      WaitFor(() => PopupLabel("lbl_lvl") == "Lv. 1" && Active("grp_idle") != null);
      Assert.Equal(ShipState().Storages[1].Oid, Ship().GoldStorages[1].UniqueId);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AShipFacilityIsUpgradedFromTheShipMenu ()
    {
      StartNewPlayer("Facilities");
      BuildsTakeTwoSeconds(10);
      Fill();
      Tap("btn_select 5");
      WaitFor(() => PopupLabel("lbl_name") == "Hangar");
      Assert.DoesNotContain("{", PopupLabel("lbl_description"));
      Tap("btn_credits_build");
      WaitFor(() => PopupLabel("lbl_time_remaining") != null);
      WaitFor(() => PopupLabel("lbl_lvl") == "Lv. 1" && Active("grp_idle") != null);
      ClosePopup();
      ShipState ship = ShipState();
      Assert.Equal(1, ship.HangarLvl);
      Assert.Equal(60, Ship().Hangar.GetMaxPower());

      // The server refuses a build that its storages cannot pay, whatever the screen showed.
      Fill();
      ship.Storages[0].Gold = 100;
      Tap("CollectorButton1");
      Tap("btn_credits_build");
      WaitFor(() => Active("ErrorPopupView(Clone)") != null);
      Assert.Equal("ERROR", Label("Message"));
      Assert.Single(ship.Collectors);
      Assert.Equal(100, ship.Storages[0].Gold);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void InstantBuildFinishesFromEachButtonAndTheQueueListsTheBuilds ()
    {
      StartNewPlayer("Hasty");
      SetDiamonds(100);
      Fill();
      // The storage upgrade (10 minutes) and a new collector (1 minute) keep both drones busy.
      Tap("StorageButton0");
      Tap("btn_credits_build");
      ClosePopup();
      Tap("CollectorButton1");
      Tap("btn_credits_build");
      ClosePopup();
      WaitFor(() => Label("lbl_active_drones") == "0/2");

      // A third build offers to finish the collector first (1 diamond, no confirmation).
      Fill();
      Tap("btn_select 1");
      Tap("btn_credits_build");
      WaitFor(() => Active("OutOfDronesPopup(Clone)") != null);
      Assert.Equal("1", Label("lbl_cost"));
      Assert.Equal("0/2", Label("lbl_out_of_drones_count"));
      Tap("btn_continue");
      WaitFor(() => Ship().ResearchCenter.BuildingStatus == BuildingStatus.Building);
      WaitFor(() => GameContainer.Player.Diamonds == 99 && Ship().GoldCollectors[1].BuildingStatus == BuildingStatus.Idle);
      ClosePopup();

      // The queue lists the builds, soonest first; its button finishes one after the confirmation.
      Tap("btn_building_info");
      WaitFor(() => Active("Item_0002") != null);
      Assert.Equal("Collector", Label("lbl_building_name"));
      Assert.NotNull(Active("grp_build_finished"));
      Tap("btn_speed_up");
      WaitFor(() => Active("DiamondSpendConfirmationPopup(Clone)") != null);
      Assert.Equal("1", Label("lbl_cost"));
      Tap("btn_continue");
      WaitFor(() => GameContainer.Player.Diamonds == 98);
      WaitFor(() => Ship().BuildingsInProgress == 1);
      ClosePopup();

      // The facility popup's speed-up finishes the other one.
      Building left = Ship().GoldStorages[0].IsUnderConstruction ? Ship().GoldStorages[0] : (Building)Ship().ResearchCenter;
      Tap(left is GoldStorage ? "StorageButton0" : "btn_select 1");
      Tap("btn_diamonds_speedup");
      Tap("btn_continue");
      WaitFor(() => !left.IsUnderConstruction && GameContainer.Player.Diamonds == 97);
      ClosePopup();

      // The main menu's speed-up finishes the ship's upgrade (30 minutes: 3 diamonds).
      Fill();
      Tap("btn_select_ship_1");
      Tap("btn_credits_build");
      ClosePopup();
      // The client finishes a construction that its one-second tick has seen running.
      WaitFor(() => Active("btn_speed_up") != null && Ship().HasProgress);
      Tap("btn_speed_up");
      WaitFor(() => Active("DiamondSpendConfirmationPopup(Clone)") != null);
      Assert.Equal("3", Label("lbl_cost"));
      Tap("btn_continue");
      WaitFor(() => Active("FinishedShipPopup(Clone)") != null);
      WaitFor(() => GameContainer.Player.Diamonds == 94 + 5);
      WaitFor(() => Ship().BuildingsInProgress == 0);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MoreShipsAreBoughtForCreditsAndForDiamondsAndSelected ()
    {
      StartNewPlayer("Fleet");
      // A level-5 storage holds the second ship's 20000 credits; 500 diamonds buy the third.
      GoldStorageState storage = ShipState().Storages[0];
      storage.Lvl = 5;
      Fill();
      SetDiamonds(500);

      Tap("btn_select_ship_2");
      WaitFor(() => Active("ShipFacilityDetailsPopup(Clone)") != null);
      Assert.Equal("Ship-2", Label("lbl_name"));
      Assert.Equal("20,000", Label("lbl_credits_build_cost"));
      Tap("btn_credits_build");
      WaitFor(() => GameContainer.Player.Ships.Count == 2);
      ClosePopup();
      WaitFor(() => Label("lbl_credits") == "60000/80000");
      WaitFor(() => Label("lbl_ship_lvl_2") == "Lv. 1");

      Tap("btn_select_ship_3");
      Tap("btn_diamonds_build");
      WaitFor(() => Active("DiamondSpendConfirmationPopup(Clone)") != null);
      Assert.Equal("500", Label("lbl_cost"));
      Tap("btn_continue");
      WaitFor(() => GameContainer.Player.Ships.Count == 3 && Label("lbl_diamonds") == "0");
      ClosePopup();
      Assert.Equal(new[] { "Ship 1", "Ship-2", "Ship-3" }, game.LoggedInAccount().Ships.ConvertAll(ship => ship.Name));

      // Selecting the second ship shows its own (empty) storage.
      Tap("btn_select_ship_2");
      WaitFor(() => Label("lbl_credits") == "0/1500");
      Assert.Equal(1, GameContainer.Player.SelectedShipIndex);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SmallTokensAndFriendPointsAreCollected ()
    {
      StartNewPlayer("Tokens");
      // The ship's tokens of the day (2 at level 1).
      Assert.Equal("2", Label("lbl_collect_small_tokens_cnt"));
      Tap("btn_collect_small_tokens");
      // The button goes with the ship's update, the tokens come with the player's.
      WaitFor(() => Active("btn_collect_small_tokens") == null && GameContainer.Player.SmallTokens == 2);
      Assert.Equal("2", Label("lbl_token_cnt"));

      // 650 friend points make two tokens; 50 stay.
      game.LoggedInAccount().FriendPoints = 650;
      Session().Send(Packets().PlayerInfo(game.LoggedInAccount()));
      WaitFor(() => Active("btn_collect_friendship_tokens") != null);
      Assert.Equal("2", Label("lbl_friendship_tokens_cnt"));
      Tap("btn_collect_friendship_tokens");
      WaitFor(() => Active("btn_collect_friendship_tokens") == null && GameContainer.Player.SmallTokens == 4);
      Assert.Equal("50", Label("lbl_friend_points"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DailyRewardsPopupAtTheDaysFirstLoginLeadsToTheRewardMail ()
    {
      string dataPath = game.NewDataPath();
      game.StartAsNewPlayer("Daily", dataPath);
      WaitFor(() => Active("DailyRewardsPopup(Clone)") != null);
      Assert.Equal("Day 2", Label("lbl_day"));
      Assert.Equal("400", Label("lbl_count"));

      // Collect opens the mailbox on its rewards, with the day's mail.
      Tap("btn_collect");
      WaitFor(() => Active("MailboxPanelUI2D(Clone)") != null && Active("lbl_msg") != null);
      Assert.Equal("Daily bonus, day 1", Label("lbl_msg"));
      Quit();

      // The next start of the same day shows no popup.
      game.Start(dataPath);
      WaitFor(MainMenuShown);
      EngineHost.RunFor(1);
      Assert.Null(Active("DailyRewardsPopup(Clone)"));
      Assert.Empty(EngineHost.Exceptions);
    }

    // Clicks the element once it is shown ("name n": the n-th of that name) and no request blocks
    // the screen.
    private static void Tap (string element)
    {
      string[] words = element.Split(' ');
      WaitFor(() => UIElement.GlobalEnabledCounter >= 0 && Commands.Find(words[0], words.Length > 1 ? int.Parse(words[1]) : 1) != null);
      Click(element);
    }

    // Closes the topmost popup and waits until it has gone.
    private static void ClosePopup ()
    {
      WaitFor(() => UIElement.GlobalEnabledCounter >= 0 && Active("btn_close") != null);
      GameObject popup = Active("btn_close").transform.parent.gameObject;
      Click("btn_close");
      WaitFor(() => popup == null || !popup.activeInHierarchy);
    }

    private void StartNewPlayer (string name)
    {
      game.StartAsNewPlayer(name, game.NewDataPath());
      // The daily rewards popup of the first login.
      WaitFor(() => Active("btn_collect") != null);
      ClosePopup();
    }

    private ClientSession Session ()
    {
      return game.Server.SessionOf(game.LoggedInAccount());
    }

    private ShipState ShipState ()
    {
      return game.LoggedInAccount().Ships[0];
    }

    private static Ship Ship ()
    {
      return GameContainer.Player.Ships[0];
    }

    private static StatePackets Packets ()
    {
      return new StatePackets(GameContainer.StaticData);
    }

    // The collector has produced for so many more hours.
    private void Produce (GoldCollectorState collector, int hours)
    {
      collector.GoldTime -= hours * HOUR_MS;
      Session().Send(new GoldCollectorUpdatePacket
      {
        goldCollectorOid = collector.Oid,
        lvl = collector.Lvl,
        goldData = new ProducedResourceData { currentValue = collector.Gold, lastCalculationTime = collector.GoldTime },
        buildEndTime = collector.BuildEndTime
      });
    }

    // The first ship's storages full, as collecting would leave them.
    private void Fill ()
    {
      game.FillStorages(game.LoggedInAccount());
      int gold = ShipRules.Gold(ShipState());
      WaitFor(() => Ship().GoldInStorages == gold);
    }

    // Technologies that make the first ship's builds of so many minutes take two seconds.
    private void BuildsTakeTwoSeconds (double buildTimeMins)
    {
      double modifier = 2 / (buildTimeMins * 60);
      ShipState().BuildTimeMod = modifier;
      Session().Send(Packets().ShipUpdate(ShipState()));
      WaitFor(() => Ship().BuildTimeModifier == modifier);
    }

    // The label's text in the topmost popup, null when it is not shown there.
    private static string PopupLabel (string element)
    {
      List<UIView> views = ScreenPrinter.Views();
      foreach (UIElement uiElement in views[views.Count - 1].GetComponentsInChildren<UIElement>())
      {
        if (uiElement.ElementId == element && uiElement.gameObject.activeInHierarchy)
        {
          return uiElement.GetComponent<UILabel>().text;
        }
      }
      return null;
    }

    private void SetDiamonds (int diamonds)
    {
      game.LoggedInAccount().Diamonds = diamonds;
      Session().Send(Packets().PlayerInfo(game.LoggedInAccount()));
      WaitFor(() => GameContainer.Player.Diamonds == diamonds);
    }
  }
}
