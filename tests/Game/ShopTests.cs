using System;
using System.Linq;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.StaticData;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The shop from the main menu, as a new player uses it: consumables for credits, refuelling and
  /// diamonds (never paid for here), each answered by the game server stand-in.
  /// </summary>
  public class ShopTests : IClassFixture<GameDriver>
  {
    private readonly GameDriver game;
    private string dataPath;

    public ShopTests (GameDriver game)
    {
      this.game = game;
    }

    [Fact]
    public void ConsumablesAreBoughtForCreditsAfterTheConfirmation ()
    {
      StartNewPlayer();
      Ship ship = GameContainer.Player.SelectedShip;
      int credits = ship.GoldInStorages;
      VendorItemTemplate repairKit = GameContainer.StaticData.VendorData.ItemList.Values.First(item => item.Type == VendorItemType.ITEMS);

      Click("btn_shop");
      WaitFor(() => Active("btn_power_up") != null);
      Click("btn_power_up");
      WaitFor(() => Active("Item_0000") != null);
      Assert.Equal("0", LabelIn("Item_0000", "lbl_state"));
      Click("btn_purchase");
      WaitFor(() => Active("btn_continue") != null);
      // As many as the credits pay for: 500 credits buy one kit of 300.
      Assert.Equal("1", Label("lbl_count"));
      Assert.Equal(repairKit.Price.ToString(), Label("lbl_credits_cost"));
      Click("btn_continue");

      WaitFor(() => GameContainer.Player.PlayerInventory.Items.ContainsKey(repairKit.ExtraArg));
      Assert.Equal(1, GameContainer.Player.PlayerInventory.Items[repairKit.ExtraArg].Count);
      Assert.Equal(credits - repairKit.Price, ship.GoldInStorages);
      Assert.Equal(ship.GoldInStorages + "/" + ship.GoldStoragesCapacity, Label("lbl_credits"));
      Assert.Equal("1", LabelIn("Item_0000", "lbl_state"));
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RefuelFillsTheTankForDiamonds ()
    {
      StartNewPlayer();
      Relogin(account => account.Ships[0].Fuel = 5);
      Ship ship = GameContainer.Player.SelectedShip;
      int diamonds = GameContainer.Player.Diamonds;

      Click("btn_shop");
      WaitFor(() => Active("btn_resources") != null);
      Click("btn_resources");
      WaitFor(() => Active("lbl_fuel") != null);
      Assert.Equal("5/" + ship.MaxFuel, Label("lbl_fuel"));
      Click("btn_refuel");
      WaitFor(() => Active("lbl_cost") != null);
      Assert.Equal(RefuelCost().ToString(), Label("lbl_cost"));
      Click("btn_refuel");

      WaitFor(() => Active("Message") != null);
      Assert.Equal("Your ship has been refueled.", Label("Message"));
      Assert.Equal(ship.MaxFuel, ship.Fuel);
      Assert.Equal(diamonds - RefuelCost(), GameContainer.Player.Diamonds);
      Click("Btn_Close");
      WaitFor(() => Label("lbl_fuel") == ship.MaxFuel + "/" + ship.MaxFuel);
      Assert.False(Active("btn_refuel").GetComponent<UIButton>().isEnabled);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RefuelWithTooFewDiamondsOffersDiamondsAndSendsNothing ()
    {
      StartNewPlayer();
      Relogin(account =>
      {
        account.Ships[0].Fuel = 5;
        account.Diamonds = RefuelCost() - 1;
      });
      Click("btn_shop");
      WaitFor(() => Active("btn_resources") != null);
      Click("btn_resources");
      WaitFor(() => Active("btn_refuel") != null);
      Click("btn_refuel");
      WaitFor(() => Active("lbl_cost") != null);
      Click("btn_refuel");

      WaitFor(() => Active("btn_purchase_20") != null);
      EngineHost.RunFor(0.3);
      Assert.Equal(5, GameContainer.Player.SelectedShip.Fuel);
      Assert.Equal(RefuelCost() - 1, game.Server.Accounts.Find(GameContainer.CurrentProfile.UserId).Diamonds);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DiamondsCannotBeBoughtWhereGooglePlayBillingIsMissing ()
    {
      StartNewPlayer();
      int diamonds = GameContainer.Player.Diamonds;

      Click("btn_add_diamonds");
      WaitFor(() => Active("btn_purchase_110") != null);
      Click("btn_purchase_110");

      WaitFor(() => Active("Message") != null);
      Assert.Equal("You can't make purchases at this time: Google Play billing is not available", Label("Message"));
      Assert.Null(Active("btn_purchase_110"));
      Assert.Equal(diamonds, GameContainer.Player.Diamonds);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AGooglePlayReceiptIsSentForVerificationAndRefusedByTheServer ()
    {
      StartNewPlayer();
      int diamonds = GameContainer.Player.Diamonds;
      // The store takes the payment (a test's own call); the server cannot verify the receipt.
      Relogin(account => { }, () => GoogleIAB.TestBillingSupported = true);
      GoogleIAB.TestApproveNextPurchase("{\"productId\":\"com.dortebexgames.mechconquest.110diamonds\"}", "signature");

      Click("btn_add_diamonds");
      WaitFor(() => Active("btn_purchase_110") != null);
      Click("btn_purchase_110");
      // A DEV build asks whether to crash after the purchase.
      WaitFor(() => Active("No") != null);
      Click("No");

      WaitFor(() => Active("Message") != null);
      Assert.Equal("An error occured confirming your purchase! Please try again.", Label("Message"));
      EngineHost.RunFor(0.3);
      Assert.Equal(diamonds, GameContainer.Player.Diamonds);
      Assert.Empty(EngineHost.Exceptions);
    }

    private void StartNewPlayer ()
    {
      dataPath = game.NewDataPath();
      game.StartAsNewPlayer("Shopper", dataPath);
      CloseDailyRewards();
    }

    /// <summary>
    /// Quits, changes the player's account on the server and starts again with the saved login
    /// (started runs once the new game is set up, before it connects).
    /// </summary>
    private void Relogin (Action<GameServer.Account> change, Action started = null)
    {
      string userId = GameContainer.CurrentProfile.UserId;
      Quit();
      change(game.Server.Accounts.Find(userId));
      game.Start(dataPath);
      started?.Invoke();
      WaitFor(MainMenuShown);
      CloseDailyRewards();
    }

    // The daily rewards popup comes up on the first login of a day.
    private static void CloseDailyRewards ()
    {
      EngineHost.RunFor(0.3);
      if (Active("btn_collect") != null)
      {
        Click("btn_close");
        WaitFor(() => Active("btn_collect") == null);
      }
    }

    private static int RefuelCost ()
    {
      return GameContainer.ClientConfig.Get<int>(Mech.Config.ClientConfigKey.REFUEL_DIAMOND_COST);
    }

    private static string LabelIn (string parent, string element)
    {
      return Active(parent).GetComponentsInChildren<UIElement>().First(e => e.ElementId == element).GetComponent<UILabel>().text;
    }
  }
}
