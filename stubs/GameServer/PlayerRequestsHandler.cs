// Stand-in for the game server: the requests a logged-in client sends on its own, with no reply
// (player settings such as tutorial steps, the consumables a ship takes into battle).
using System.Text.Json;
using System.Text.Json.Nodes;
using Mech.Network.Packets;

namespace GameServer
{
  internal class PlayerRequestsHandler
  {
    /// <summary>
    /// Each value is kept as the client wrote it (a JSON object such as {"value":3}) and given
    /// back in SM_PLAYER_SETTINGS at the next login; a value that is no JSON object is dropped.
    /// </summary>
    internal void UpdatePlayerSettings (Account account, CM_UPDATE_PLAYER_SETTINGS request)
    {
      foreach (PlayerSettingPairPacketData update in request.updates)
      {
        if (IsJsonObject(update.value))
        {
          account.Settings[update.key] = update.value;
        }
      }
    }

    /// <summary>
    /// Kept only when the ship is the player's and each item is 0 (none) or a consumable the
    /// player owns.
    /// </summary>
    internal void SetShipExtraSkills (Account account, CM_SET_SHIP_EXTRA_SKILLS request)
    {
      ShipState ship = account.FindShip(request.shipOid);
      if (ship == null || !Owns(account, request.itemId1) || !Owns(account, request.itemId2))
      {
        return;
      }
      ship.ExtraSkillItem1 = request.itemId1;
      ship.ExtraSkillItem2 = request.itemId2;
    }

    private static bool Owns (Account account, int itemId)
    {
      int count;
      return itemId == 0 || (account.Inventory.TryGetValue(itemId, out count) && count > 0);
    }

    private static bool IsJsonObject (string value)
    {
      try
      {
        return JsonNode.Parse(value ?? "") is JsonObject;
      }
      catch (JsonException)
      {
        return false;
      }
    }
  }
}
