// Stand-in for the game server: the client config the server announces in SM_INIT (every
// ClientConfigKey, as {"config":[{"key":NAME,"value":VALUE},...]}), and the server's own rules
// that the same values stand for (costs, rewards, the mech name pattern, the patch location).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Mech.Config;

namespace GameServer
{
  internal class ClientConfigValues
  {
    private readonly Dictionary<ClientConfigKey, JsonNode> values = new Dictionary<ClientConfigKey, JsonNode>();

    internal ClientConfigValues (string urlForPatch, int patchVersion)
    {
      foreach (ClientConfigKey key in Enum.GetValues(typeof(ClientConfigKey)))
      {
        values[key] = ValueOf(key, urlForPatch, patchVersion);
      }
    }

    internal int GetInt (ClientConfigKey key)
    {
      return values[key].GetValue<int>();
    }

    internal string GetString (ClientConfigKey key)
    {
      return values[key].GetValue<string>();
    }

    internal int[] GetIntList (ClientConfigKey key)
    {
      JsonArray list = values[key].AsArray();
      int[] result = new int[list.Count];
      for (int i = 0; i < result.Length; i++)
      {
        result[i] = list[i].GetValue<int>();
      }
      return result;
    }

    internal string ToJson ()
    {
      JsonArray config = new JsonArray();
      foreach (KeyValuePair<ClientConfigKey, JsonNode> entry in values)
      {
        config.Add(new JsonObject
        {
          ["key"] = entry.Key.ToString(),
          ["value"] = entry.Value.DeepClone()
        });
      }
      return new JsonObject { ["config"] = config }.ToJsonString();
    }

    private static JsonNode ValueOf (ClientConfigKey key, string urlForPatch, int patchVersion)
    {
      switch (key)
      {
        case ClientConfigKey.EXAMPLE_INT_VALUE: return 0;
        case ClientConfigKey.PLANET_POINTS_TO_CONQUER: return 1000;
        case ClientConfigKey.PLANET_POINTS_TO_CONQUER_HQ: return 2000;
        // One diamond per started 10 minutes of remaining build time.
        case ClientConfigKey.DIAMOND_SPEED_UP_MINS: return 10;
        case ClientConfigKey.MATCHING_SHUFFLE_COST: return 50;
        // 0: no patch published, so a fresh install has nothing to download.
        case ClientConfigKey.CLIENT_ASSETBUNDLE_PATCH_VERSION: return patchVersion;
        case ClientConfigKey.SHOP_PREMIUM_DIAMOND_COST: return 30;
        case ClientConfigKey.DEFENDED_PLANET_NEUTRALIZATION_TIME_HOURS: return 12;
        case ClientConfigKey.CONQUERED_PLANET_NEUTRALIZATION_TIME_HOURS: return 24;
        case ClientConfigKey.MECH_FIGHT_COST_FUEL: return 5;
        case ClientConfigKey.MECH_PART_PAINT_COST_DIAMONDS: return 2;
        case ClientConfigKey.ENHANCEMENT_COST_PER_SACRIFICED_ITEM: return 100;
        case ClientConfigKey.TECHNOLOGY_RESET_COST_DIAMONDS: return 20;
        case ClientConfigKey.REFUEL_DIAMOND_COST: return 10;
        case ClientConfigKey.ACCURACY_ACE_CREDIT_REWARD: return 100;
        case ClientConfigKey.ACCURACY_GREAT_CREDIT_REWARD: return 70;
        case ClientConfigKey.ACCURACY_GOOD_CREDIT_REWARD: return 50;
        case ClientConfigKey.ACCURACY_POOR_CREDIT_REWARD: return 30;
        case ClientConfigKey.ACCURACY_BAD_CREDIT_REWARD: return 10;
        case ClientConfigKey.DIAMONDS_REWARD_PER_SHIP_LVL: return 5;
        case ClientConfigKey.SECOND_SHIP_COST_GOLD: return 20000;
        case ClientConfigKey.THIRD_SHIP_COST_GOLD: return 60000;
        case ClientConfigKey.SECOND_SHIP_COST_DIAMONDS: return 200;
        case ClientConfigKey.THIRD_SHIP_COST_DIAMONDS: return 500;
        case ClientConfigKey.SHIP_MAX_ADDITIONAL_DRONES: return 2;
        case ClientConfigKey.FB_FUEL_GIFT_AMOUNT: return 5;
        case ClientConfigKey.FB_FUEL_GIFT_EXPIRE_HOURS: return 24;
        case ClientConfigKey.EXAMPLE_STRING_VALUE: return "";
        // 3 to 10 letters, digits, dots or dashes, as the client's error message says.
        case ClientConfigKey.MECH_NAME: return "^[A-Za-z0-9.-]{3,10}$";
        // {0} is the client's platform name.
        case ClientConfigKey.URL_FOR_PATCH: return urlForPatch;
        // No store key: the stand-in approves no purchase.
        case ClientConfigKey.GOOGLE_IAB_KEY: return "";
        case ClientConfigKey.EXAMPLE_LIST_INT_VALUE: return new JsonArray();
        case ClientConfigKey.MECH_COLOR_PALETTE: return new JsonArray(0x808080, 0xB03030, 0x3060B0, 0x30A040, 0xD0A020, 0x202020);
        case ClientConfigKey.EXAMPLE_LIST_STRING_VALUE: return new JsonArray();
        case ClientConfigKey.EFF_RATING_ENCH_MOD: return 1.0f;
        default:
          throw new ArgumentOutOfRangeException("key", key, "no value for this client config key");
      }
    }
  }
}
