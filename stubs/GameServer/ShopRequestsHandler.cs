// Stand-in for the game server: the shop's requests. Vendor purchases (credits and build drones for
// diamonds, consumables for credits), refuelling for diamonds and part packs (gacha) for tokens or
// diamonds are computed from the account and static_data.xml, each followed by the update packets
// of what changed and then the reply the client waits for. Google Play receipts are never approved:
// the stand-in holds no store key to check a signature with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Mech.Config;
using Mech.Gacha;
using Mech.Model.MechParts;
using Mech.Network.Packets;
using Mech.StaticData;
using Toolbox.Network.Packets;

namespace GameServer
{
  internal class ShopRequestsHandler
  {
    private readonly AccountStore accounts;
    private readonly StatePackets statePackets;
    private readonly StaticData staticData;
    private readonly ClientConfigValues clientConfig;
    private readonly ShipRules shipRules;
    private readonly Random random = new Random();

    // Completes the item achievements (set by the server).
    internal AchievementsHandler Achievements;

    internal ShopRequestsHandler (AccountStore accounts, StatePackets statePackets, StaticData staticData, ClientConfigValues clientConfig)
    {
      this.accounts = accounts;
      this.statePackets = statePackets;
      this.staticData = staticData;
      this.clientConfig = clientConfig;
      shipRules = new ShipRules(staticData);
    }

    /// <summary>
    /// countMultiply times the vendor item, for countMultiply times its price (diamonds, or credits
    /// from the ship's storages). Credits must fit in the storages, drones stay within
    /// SHIP_MAX_ADDITIONAL_DRONES, items must be consumables of the static data.
    /// </summary>
    internal void VendorBuy (ClientSession session, CM_VENDOR_BUY request, long now)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      VendorItemTemplate item;
      List<Packet> updates = new List<Packet>();
      VendorBuyResult result = VendorBuyResult.ERROR;
      if (ship != null && request.countMultiply > 0
          && staticData.VendorData.ItemList.TryGetValue(request.itemId, out item)
          && CanPay(account, ship, item.PriceType, item.Price * request.countMultiply)
          && CanReceive(ship, item, item.Count * request.countMultiply, now))
      {
        // What was bought goes first: the consumables rows redraw their owned count on the credits
        // update that follows.
        Receive(account, ship, item, item.Count * request.countMultiply, now, updates);
        Pay(account, ship, item.PriceType, item.Price * request.countMultiply, updates);
        // The ship's drones or storages have changed (the credits rows redraw on it).
        updates.Add(statePackets.ShipUpdate(ship));
        result = VendorBuyResult.SUCCESS;
      }
      foreach (Packet update in updates)
      {
        session.Send(update);
      }
      session.Send(new SM_VENDOR_BUY_RESULT { result = result });
    }

    /// <summary>
    /// Fills the tank for REFUEL_DIAMOND_COST diamonds; refused when the tank is full.
    /// </summary>
    internal void Refuel (ClientSession session, CM_REQUEST_REFUEL request, long now)
    {
      Account account = session.Account;
      ShipState ship = account.FindShip(request.shipOid);
      int cost = clientConfig.GetInt(ClientConfigKey.REFUEL_DIAMOND_COST);
      bool success = ship != null && shipRules.Fuel(ship, now) < shipRules.MaxFuel(ship, now) && account.Diamonds >= cost;
      if (success)
      {
        account.Diamonds -= cost;
        ship.Fuel = shipRules.MaxFuel(ship, now);
        ship.FuelTime = now;
        session.Send(statePackets.ShipUpdate(ship));
        session.Send(statePackets.PlayerInfo(account));
      }
      session.Send(new SM_REFUEL_RESPONSE { success = success });
    }

    /// <summary>
    /// The stand-in holds no store key (GOOGLE_IAB_KEY is empty), so no receipt is ever found
    /// valid and no diamonds are given; the answer names the product the receipt is for.
    /// </summary>
    internal void VerifyGoogleTransaction (ClientSession session, CM_GOOGLE_IAB_VERIFY_TRANSACTION request)
    {
      session.Send(new SM_GOOGLE_IAB_TRANSACTION_RESPONSE { productIdStr = ProductId(request.signedData), verificationSuccess = false });
    }

    /// <summary>
    /// One part a token (a pack for PREMIUM_GACHA costs SHOP_PREMIUM_DIAMOND_COST diamonds), as
    /// many as the parts storage has room for. Each part is drawn from the type's gacha table:
    /// an item type at even odds, then a rarity and an item by their weights. The new parts are
    /// sent before the success, which names them.
    /// </summary>
    internal void Gacha (ClientSession session, CM_REQUEST_GACHA request, long now)
    {
      Account account = session.Account;
      GachaDataForTutorialStep table = GachaTable(request.gachaType);
      int count = request.tokensCount;
      if (table == null || table.GachaDataForItemPart.Count == 0 || count < 1 || count > FreePartSlots(account, now)
          || Tokens(account, request.gachaType) < count * TokenCost(request.gachaType))
      {
        session.Send(new SM_GACHA_FAILED { reason = GachaFailReason.ERROR });
        return;
      }
      SetTokens(account, request.gachaType, Tokens(account, request.gachaType) - count * TokenCost(request.gachaType));
      long[] partOids = new long[count];
      for (int i = 0; i < count; i++)
      {
        MechPartState part = accounts.CreatePart(staticData.MechPartsData.ItemList[Draw(table)]);
        account.StoredParts.Add(part);
        partOids[i] = part.Oid;
        session.Send(statePackets.MechPart(part));
      }
      session.Send(statePackets.PlayerInfo(account));
      session.Send(new SM_GACHA_SUCCEES { itemIds = partOids });
      Achievements.Met<AcquireItemAchievement>(account, now);
    }

    private bool CanPay (Account account, ShipState ship, PriceType priceType, int price)
    {
      return priceType == PriceType.DIAMONDS ? account.Diamonds >= price : ShipRules.Gold(ship) >= price;
    }

    private void Pay (Account account, ShipState ship, PriceType priceType, int price, List<Packet> updates)
    {
      if (priceType == PriceType.DIAMONDS)
      {
        account.Diamonds -= price;
        updates.Add(statePackets.PlayerInfo(account));
        return;
      }
      ShipRules.SpendGold(ship, price);
      updates.AddRange(ship.Storages.Select(statePackets.GoldStorageUpdate));
    }

    private bool CanReceive (ShipState ship, VendorItemTemplate item, int count, long now)
    {
      switch (item.Type)
      {
        case VendorItemType.CREDITS:
          return ship.Storages.Sum(storage => shipRules.Capacity(storage, now) - storage.Gold) >= count;
        case VendorItemType.BUILD_DRONE:
          return ship.AdditionalBuildDrones + count <= clientConfig.GetInt(ClientConfigKey.SHIP_MAX_ADDITIONAL_DRONES);
        case VendorItemType.ITEMS:
          ItemTemplate consumable;
          return staticData.ItemsData.ItemList.TryGetValue(item.ExtraArg, out consumable) && consumable is ConsumableItemTemplate;
        default:
          return false;
      }
    }

    private void Receive (Account account, ShipState ship, VendorItemTemplate item, int count, long now, List<Packet> updates)
    {
      switch (item.Type)
      {
        case VendorItemType.CREDITS:
          shipRules.StoreGold(ship, count, now);
          updates.AddRange(ship.Storages.Select(statePackets.GoldStorageUpdate));
          break;
        case VendorItemType.BUILD_DRONE:
          ship.AdditionalBuildDrones += count;
          break;
        case VendorItemType.ITEMS:
          int owned;
          account.Inventory.TryGetValue(item.ExtraArg, out owned);
          account.Inventory[item.ExtraArg] = owned + count;
          updates.Add(new InventoryItemInfoPacket { itemId = item.ExtraArg, newCount = owned + count });
          break;
      }
    }

    /// <summary>
    /// The "productId" member of the receipt (a JSON object), or "" when it has none.
    /// </summary>
    private static string ProductId (string signedData)
    {
      try
      {
        JsonObject receipt = JsonNode.Parse(signedData ?? "") as JsonObject;
        JsonNode productId = receipt == null ? null : receipt["productId"];
        return productId == null ? "" : productId.ToString();
      }
      catch (JsonException)
      {
        return "";
      }
    }

    /// <summary>
    /// The table of the gacha type for players outside a tutorial, or null when the static data
    /// has none.
    /// </summary>
    private GachaDataForTutorialStep GachaTable (GachaType gachaType)
    {
      GachaDataForType forType;
      GachaDataForTutorialKey forTutorial;
      GachaDataForTutorialStep forStep;
      if (staticData.GachaData.GachaDataForType.TryGetValue(gachaType, out forType)
          && forType.GachaDataForTutorial.TryGetValue(TutorialKey.UNDEFINED, out forTutorial)
          && forTutorial.GachaDataForTutorialStep.TryGetValue(0, out forStep))
      {
        return forStep;
      }
      return null;
    }

    private int Draw (GachaDataForTutorialStep table)
    {
      List<GachaDataForItemPart> itemParts = table.GachaDataForItemPart.Values.ToList();
      GachaDataForItemPart itemPart = itemParts[random.Next(itemParts.Count)];
      GachaDataForRarity rarity = Weighted(itemPart.GachaDataForRarity.Values.ToList(), entry => entry.Wage);
      return Weighted(rarity.Items, entry => entry.Wage).ItemId;
    }

    private T Weighted<T> (List<T> entries, Func<T, int> weight)
    {
      int roll = random.Next(entries.Sum(weight));
      foreach (T entry in entries)
      {
        roll -= weight(entry);
        if (roll < 0)
        {
          return entry;
        }
      }
      return entries[entries.Count - 1];
    }

    private int FreePartSlots (Account account, long now)
    {
      return account.PartsBaseCapacity - account.StoredParts.Count
        + account.Ships.Sum(ship => staticData.WarehouseData.WarehouseList[ShipRules.LevelInForce(ship.WarehouseLvl, ship.WarehouseBuildEnd, now)].AddInvCapacity);
    }

    private int TokenCost (GachaType gachaType)
    {
      return gachaType == GachaType.PREMIUM_GACHA ? clientConfig.GetInt(ClientConfigKey.SHOP_PREMIUM_DIAMOND_COST) : 1;
    }

    private static int Tokens (Account account, GachaType gachaType)
    {
      switch (gachaType)
      {
        case GachaType.SMALL_TOKEN_GACHA: return account.SmallTokens;
        case GachaType.LARGE_TOKEN_GACHA: return account.LargeTokens;
        case GachaType.RARE_GACHA: return account.RareTokens;
        case GachaType.ULTRA_GACHA: return account.UltraTokens;
        default: return account.Diamonds;
      }
    }

    private static void SetTokens (Account account, GachaType gachaType, int tokens)
    {
      switch (gachaType)
      {
        case GachaType.SMALL_TOKEN_GACHA: account.SmallTokens = tokens; break;
        case GachaType.LARGE_TOKEN_GACHA: account.LargeTokens = tokens; break;
        case GachaType.RARE_GACHA: account.RareTokens = tokens; break;
        case GachaType.ULTRA_GACHA: account.UltraTokens = tokens; break;
        default: account.Diamonds = tokens; break;
      }
    }
  }
}
