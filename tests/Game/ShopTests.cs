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
  /// The shop and the research centre from the main menu, as a new player uses them: credits,
  /// drones and consumables, refuelling, diamonds (never paid for here), part packs and
  /// technologies, each answered by the game server stand-in.
  /// </summary>
  public class ShopTests : IClassFixture<GameDriver>
  {
    private readonly GameDriver game;
    /// <summary>
    /// Set by StartNewPlayer and reused by Relogin to restart with the saved login, so a test must
    /// call StartNewPlayer before Relogin.
    /// </summary>
    private string dataPath;

    public ShopTests (GameDriver game)
    {
      this.game = game;
    }

    [Fact]
    public void CreditsAreBoughtForDiamondsFromTheCreditsButton ()
    {
      StartNewPlayer();
      // The later waits read this same object, so they pass only if the client updates the ship in
      // place rather than replacing it.
      Ship ship = GameContainer.Player.SelectedShip;
      int credits = ship.GoldInStorages;
      // The first vendor item of the CREDITS type, which the test expects to be listed as
      // Item_0000.
      VendorItemTemplate pack = GameContainer.StaticData.VendorData.ItemList.Values.First(item => item.Type == VendorItemType.CREDITS);

      Click("btn_add_credits");
      WaitFor(() => Active("Item_0000") != null);
      Assert.Equal(pack.Price.ToString(), LabelIn("Item_0000", "lbl_diamond_price"));
      Click("btn_purchase");
      WaitFor(() => Active("btn_continue") != null);
      Assert.Equal(pack.Price.ToString(), Label("lbl_cost"));
      Click("btn_continue");

      WaitFor(() => ship.GoldInStorages == credits + pack.Count);
      // Zero is left only because the new player's starting diamonds match this pack's price.
      Assert.Equal(0, GameContainer.Player.Diamonds);
      WaitFor(() => Label("lbl_diamond_count") == "0");
      Assert.Equal(ship.GoldInStorages + "/" + ship.GoldStoragesCapacity, Label("lbl_credits"));
      // The storages are full now.
      Assert.False(ButtonIn("Item_0000", "btn_purchase").isEnabled);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ABuildDroneIsBoughtForDiamondsFromTheDroneButton ()
    {
      StartNewPlayer();
      VendorItemTemplate drone = GameContainer.StaticData.VendorData.ItemList.Values.First(item => item.Type == VendorItemType.BUILD_DRONE);
      // Exactly the drone's price, so the purchase leaves zero diamonds.
      Relogin(account => account.Diamonds = drone.Price);
      Ship ship = GameContainer.Player.SelectedShip;
      // Both counts rise by one with the drone: "2/2" becomes "3/3".
      Assert.Equal("2/2", Label("lbl_active_drones"));

      Click("btn_add_drone");
      WaitFor(() => Active("btn_buy_drone") != null);
      Assert.Equal(drone.Price.ToString(), Label("lbl_drone_price"));
      Click("btn_buy_drone");
      WaitFor(() => Active("btn_continue") != null);
      Click("btn_continue");

      WaitFor(() => ship.AdditionalDrones == 1);
      Assert.Equal(0, GameContainer.Player.Diamonds);
      Assert.Equal("3/3", Label("lbl_active_drones"));
      // One more may be bought (SHIP_MAX_ADDITIONAL_DRONES is 2).
      Assert.NotNull(Active("grp_drones"));
      Assert.Empty(EngineHost.Exceptions);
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

      // The bought kit is held in the inventory under the vendor item's ExtraArg key.
      WaitFor(() => GameContainer.Player.PlayerInventory.Items.ContainsKey(repairKit.ExtraArg));
      Assert.Equal(1, GameContainer.Player.PlayerInventory.Items[repairKit.ExtraArg].Count);
      Assert.Equal(credits - repairKit.Price, ship.GoldInStorages);
      Assert.Equal(ship.GoldInStorages + "/" + ship.GoldStoragesCapacity, Label("lbl_credits"));
      Assert.Equal("1", LabelIn("Item_0000", "lbl_state"));
      Click("btn_close");
      WaitFor(() => Active("uilist_shopitems") == null);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RefuelFillsTheTankForDiamonds ()
    {
      StartNewPlayer();
      // The tank is set to 5 on the server so that refuelling has something to fill.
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
      // This second btn_refuel is the one in the confirmation popup, which uses the same element
      // id.
      Click("btn_refuel");

      WaitFor(() => Active("Message") != null);
      Assert.Equal("Your ship has been refueled.", Label("Message"));
      Assert.Equal(ship.MaxFuel, ship.Fuel);
      Assert.Equal(diamonds - RefuelCost(), GameContainer.Player.Diamonds);
      // The message popup's close button is "Btn_Close", spelled differently from the usual
      // btn_close.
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
        // One diamond short of the refuel.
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
      // The pause gives the client time to send a request if it were going to. The checks then
      // read both the client's fuel and the server account's diamonds, and both are unchanged.
      EngineHost.RunFor(0.3);
      Assert.Equal(5, GameContainer.Player.SelectedShip.Fuel);
      Assert.Equal(RefuelCost() - 1, game.LoggedInAccount().Diamonds);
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

    [Fact]
    public void EveryPathShortOfDiamondsOffersTheDiamondPurchase ()
    {
      StartNewPlayer();
      Relogin(account => account.Diamonds = 0);

      // The credits shop, before any confirmation.
      Click("btn_add_credits");
      WaitFor(() => Active("Item_0000") != null);
      Click("btn_purchase");
      WaitFor(() => Active("btn_purchase_20") != null);
      // The diamond offer comes up in place of a confirmation.
      Assert.Null(Active("btn_continue"));
      // The first close removes the diamond offer; the second closes the credits list beneath it.
      Click("btn_close");
      WaitFor(() => Active("btn_purchase_20") == null);
      Click("btn_close");

      // A drone: the confirmation checks the diamonds when continued.
      Click("btn_add_drone");
      WaitFor(() => Active("btn_buy_drone") != null);
      Click("btn_buy_drone");
      WaitFor(() => Active("btn_continue") != null);
      Click("btn_continue");
      WaitFor(() => Active("btn_purchase_20") != null);
      Click("btn_close");
      WaitFor(() => Active("btn_purchase_20") == null);
      Click("btn_close");

      // The premium part pack.
      Click("btn_shop");
      WaitFor(() => Active("btn_parts") != null);
      Click("btn_parts");
      WaitFor(() => Active("btn_rare_diamond") != null);
      Click("btn_rare_diamond");
      WaitFor(() => Active("btn_purchase_20") != null);
      Assert.Null(Active("btn_continue"));

      EngineHost.RunFor(0.3);
      // Two drones in total shows that no drone was bought along the way.
      Assert.Equal(2, GameContainer.Player.SelectedShip.TotalDrones);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void APartPackGivesOnePartATokenUpToTheFreeStorage ()
    {
      StartNewPlayer();
      // Set inside the change callback, which is the only place that sees the server's account.
      int free = 0;
      Relogin(account =>
      {
        account.SmallTokens = 3;
        // Two free slots in the parts storage.
        while (account.StoredParts.Count < account.PartsBaseCapacity - 2)
        {
          // Every added part is made from the first part template.
          account.StoredParts.Add(game.Server.Accounts.CreatePart(GameContainer.StaticData.MechPartsData.ItemList.Values.First()));
        }
        free = account.PartsBaseCapacity - account.StoredParts.Count;
      });
      Assert.Equal(2, free);
      int stored = GameContainer.Player.MechPartsStorage.Items.Count;

      Click("btn_shop");
      WaitFor(() => Active("btn_parts") != null);
      Click("btn_parts");
      WaitFor(() => Active("btn_bronze") != null);
      Assert.Equal("3", Label("lbl_small_cnt"));
      Assert.False(Active("btn_silver").GetComponent<UIButton>().isEnabled);
      Click("btn_bronze");
      WaitFor(() => Active("btn_continue") != null);
      // Max stops at the 2 free slots, although the 3 small tokens would pay for three parts.
      Click("btn_max");
      Assert.Equal("2", Label("lbl_count"));
      Click("btn_continue");

      WaitFor(() => Active("btn_next") != null);
      Assert.Equal("1/2", Label("lbl_result_count"));
      Assert.Equal(stored + 2, GameContainer.Player.MechPartsStorage.Items.Count);
      // Collector (item_achievement) pays 3 small tokens for the first parts.
      Assert.Equal(1 + 3, GameContainer.Player.SmallTokens);
      Click("btn_next");
      WaitFor(() => Label("lbl_result_count") == "2/2");
      Click("btn_next");
      WaitFor(() => Active("btn_next") == null);
      // The storage is full: no pack can be opened.
      Assert.Equal("0/" + GameContainer.Player.GetMaxMechPartsStorageCapacity(), Label("lbl_inventory_space"));
      Assert.False(Active("btn_bronze").GetComponent<UIButton>().isEnabled);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TechnologiesAreResearchedInTurnAndResetForDiamonds ()
    {
      StartNewPlayer();
      Relogin(account =>
      {
        // Diamonds are set to exactly the reset cost, so the reset leaves zero.
        account.Ships[0].ResearchCenterLvl = 1;
        account.Ships[0].TechnologyPoints = 2;
        account.Diamonds = ResetCost();
      });
      Ship ship = GameContainer.Player.SelectedShip;

      Click("btn_research_center");
      WaitFor(() => Active("Item_0004") != null);
      Assert.Equal("Research points available: 2", Label("lbl_research_points"));
      // Speed Boost (the fourth technology) needs HP Boost (the first) at level 1.
      Assert.Equal("Lv. 0/3", LabelIn("Item_0000", "lbl_technology_lvl"));
      Assert.Equal("Requires HP Boost level 1", LabelIn("Item_0003", "lbl_required_skill_name"));
      Assert.False(ButtonIn("Item_0003", "btn_research").isEnabled);

      // The first btn_research found is taken to be HP Boost's, and the wait expects its
      // technology under id 1.
      Click("btn_research");
      WaitFor(() => ship.ShipTechnologies.Technologies.ContainsKey(1));
      WaitFor(() => Label("lbl_research_points") == "Research points available: 1");
      Assert.Equal("Lv. 1/3", LabelIn("Item_0000", "lbl_technology_lvl"));
      Assert.True(ButtonIn("Item_0003", "btn_research").isEnabled);

      Click("btn_reset_research");
      WaitFor(() => Active("btn_continue") != null);
      Assert.Equal(ResetCost().ToString(), Label("lbl_cost"));
      Click("btn_continue");
      WaitFor(() => Active("Message") != null);
      Assert.Equal("The technology tree has been reset.", Label("Message"));
      Assert.Empty(ship.ShipTechnologies.Technologies);
      // The reset gives back the spent point: 1 left plus 1 returned makes 2.
      Assert.Equal(2, ship.TechnologyPoints);
      Assert.Equal(0, GameContainer.Player.Diamonds);
      Click("Btn_Close");
      WaitFor(() => Label("lbl_research_points") == "Research points available: 2");
      // The list is built again.
      WaitFor(() => Active("Item_0000") != null && LabelIn("Item_0000", "lbl_technology_lvl") == "Lv. 0/3");
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ATreeWithNoTechnologyIsNotReset ()
    {
      StartNewPlayer();
      // Points are given but nothing is researched, so there is nothing to reset and no
      // confirmation comes up.
      Relogin(account => account.Ships[0].TechnologyPoints = 1);

      Click("btn_research_center");
      WaitFor(() => Active("btn_reset_research") != null);
      Click("btn_reset_research");

      WaitFor(() => Active("Message") != null);
      Assert.Equal("No need to reset tree", Label("Message"));
      Assert.Null(Active("btn_continue"));
      Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// Every player here is named "Shopper"; only the fresh data path sets them apart.
    /// </summary>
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
      // Read from the running client's profile before quitting, to find the same account on the
      // server.
      string userId = GameContainer.CurrentProfile.UserId;
      Quit();
      // The change runs while no client is running, so the restarted client gets the edited
      // account at login.
      change(game.Server.Accounts.Find(userId));
      game.Start(dataPath);
      started?.Invoke();
      WaitFor(MainMenuShown);
      CloseDailyRewards();
    }

    // The daily rewards popup comes up on the first login of a day.
    private static void CloseDailyRewards ()
    {
      // A short run gives the popup time to appear. A later login on the same day shows no popup,
      // so its absence is allowed.
      EngineHost.RunFor(0.3);
      if (Active("btn_collect") != null)
      {
        Click("btn_close");
        WaitFor(() => Active("btn_collect") == null);
      }
    }

    private static int RefuelCost ()
    {
      // The refuel price in diamonds, taken from the client config rather than written into the
      // test.
      return GameContainer.ClientConfig.Get<int>(Mech.Config.ClientConfigKey.REFUEL_DIAMOND_COST);
    }

    private static int ResetCost ()
    {
      return GameContainer.ClientConfig.Get<int>(Mech.Config.ClientConfigKey.TECHNOLOGY_RESET_COST_DIAMONDS);
    }

    private static string LabelIn (string parent, string element)
    {
      return ElementIn(parent, element).GetComponent<UILabel>().text;
    }

    private static UIButton ButtonIn (string parent, string element)
    {
      return ElementIn(parent, element).GetComponent<UIButton>();
    }

    private static UIElement ElementIn (string parent, string element)
    {
      // Searches inactive children too (true), so the element is found even while it is hidden.
      // First throws if the item has no element with that id.
      return Active(parent).GetComponentsInChildren<UIElement>(true).First(e => e.ElementId == element);
    }
  }
}
