/*
 * Loads the client configuration that arrives in the server's SM_INIT packet and lets other code
 * wait until it is available. Each entry in the packet's "config" list carries a key name, which
 * is parsed into a ClientConfigKey and decoded by Deserialize with the matching ConfigHelper
 * reader for that key's value type. The decoded values are stored in the shared
 * GameContainer.ClientConfig. Callers register through ExecuteWhenConfigIsLoaded: before the first
 * SM_INIT they are queued, and afterwards they run at once.
 */
using System;
using Mech.Config;
using Mech.GameData;
using Mech.Network.Packets;
using Toolbox.Network.Packets;
using UnityEngine;

namespace Mech.Config
{
    class ClientConfigManager
    {
        /// <summary>
        /// Callbacks queued before the first SM_INIT; invoked once, when that first packet has been
        /// applied.
        /// </summary>
        private Action<ClientConfig> OnConfigLoaded;
        /// <summary>
        /// Set after the first SM_INIT, so later packets update values without re-running the
        /// queued callbacks.
        /// </summary>
        private bool IsConfigLoaded;

        public ClientConfigManager()
        {
        }

        [PacketListener]
        void On_SM_INIT(SM_INIT packet)
        {
            // Every entry is written into ClientConfig before any callback runs, so callbacks see
            // the full set.
            var jsonInStream = new JSONInStream(packet.configJson);
            jsonInStream.List("config", (int index, JSONInStream elementStream) =>
            {
                string keyName;
                // The key name is read from the element's first node, and the value is then read
                // from the same element stream.
                elementStream.Start(0).Content("key", out keyName);
                ClientConfigKey key = GetKey(keyName);
                GameContainer.ClientConfig.Set(key, Deserialize(key, elementStream));
            });

            if(!IsConfigLoaded && OnConfigLoaded!=null)
            {
                OnConfigLoaded(GameContainer.ClientConfig);
            }
            IsConfigLoaded = true;
        }

        public void ExecuteWhenConfigIsLoaded(Action<ClientConfig> actionToExecute)
        {
            // Once loaded, the action runs synchronously inside this call, with the current
            // config.
            if (IsConfigLoaded)
            {
                actionToExecute(GameContainer.ClientConfig);
            }
            else
            {
                OnConfigLoaded += actionToExecute;
            }
        }

        private ClientConfigKey GetKey(string key)
        {
            // The key text must match a ClientConfigKey member name exactly; an unknown name makes
            // Enum.Parse throw and stops processing of the packet.
            return (ClientConfigKey) Enum.Parse(typeof (ClientConfigKey), key);
        }

        /// <summary>
        /// Picks the reader by key, so a new key must be added to one of these groups or decoding
        /// fails in the default branch.
        /// </summary>
        public object Deserialize(ClientConfigKey key, JSONInStream input)
        {
            switch (key)
            {
                case ClientConfigKey.EXAMPLE_INT_VALUE:
                case ClientConfigKey.PLANET_POINTS_TO_CONQUER:
                case ClientConfigKey.PLANET_POINTS_TO_CONQUER_HQ:
                case ClientConfigKey.DIAMOND_SPEED_UP_MINS:
                case ClientConfigKey.MATCHING_SHUFFLE_COST:
                case ClientConfigKey.CLIENT_ASSETBUNDLE_PATCH_VERSION:
                case ClientConfigKey.SHOP_PREMIUM_DIAMOND_COST:
                case ClientConfigKey.DEFENDED_PLANET_NEUTRALIZATION_TIME_HOURS:
                case ClientConfigKey.CONQUERED_PLANET_NEUTRALIZATION_TIME_HOURS:
				case ClientConfigKey.MECH_FIGHT_COST_FUEL:
                case ClientConfigKey.MECH_PART_PAINT_COST_DIAMONDS:
				case ClientConfigKey.ENHANCEMENT_COST_PER_SACRIFICED_ITEM:
				case ClientConfigKey.TECHNOLOGY_RESET_COST_DIAMONDS:
				case ClientConfigKey.REFUEL_DIAMOND_COST:
				case ClientConfigKey.ACCURACY_ACE_CREDIT_REWARD:
				case ClientConfigKey.ACCURACY_GREAT_CREDIT_REWARD:
				case ClientConfigKey.ACCURACY_GOOD_CREDIT_REWARD:
				case ClientConfigKey.ACCURACY_POOR_CREDIT_REWARD:
				case ClientConfigKey.ACCURACY_BAD_CREDIT_REWARD:
				case ClientConfigKey.DIAMONDS_REWARD_PER_SHIP_LVL:
				case ClientConfigKey.SECOND_SHIP_COST_GOLD:
				case ClientConfigKey.THIRD_SHIP_COST_GOLD:
				case ClientConfigKey.SECOND_SHIP_COST_DIAMONDS:
				case ClientConfigKey.THIRD_SHIP_COST_DIAMONDS:
                case ClientConfigKey.SHIP_MAX_ADDITIONAL_DRONES:
                case ClientConfigKey.FB_FUEL_GIFT_AMOUNT:
                case ClientConfigKey.FB_FUEL_GIFT_EXPIRE_HOURS:
                    return ConfigHelper.DeserializeInt("value", input);
                case ClientConfigKey.EXAMPLE_STRING_VALUE:
                case ClientConfigKey.MECH_NAME:
                case ClientConfigKey.URL_FOR_PATCH:
                case ClientConfigKey.GOOGLE_IAB_KEY:
                    return ConfigHelper.DeserializeString("value", input);
                case ClientConfigKey.EXAMPLE_LIST_INT_VALUE:
                case ClientConfigKey.MECH_COLOR_PALETTE:
                    // The method group resolves to the unkeyed DeserializeInt overload, the one
                    // that matches Func<JSONInStream, int>.
                    return ConfigHelper.DeserializeSimpleList<int>(input, ConfigHelper.DeserializeInt);
                case ClientConfigKey.EXAMPLE_LIST_STRING_VALUE:
                    return ConfigHelper.DeserializeSimpleList<string>(input, ConfigHelper.DeserializeString);
				case ClientConfigKey.EFF_RATING_ENCH_MOD:
					return ConfigHelper.DeserializeFloat("value", input);
                default:
                    // Reached by any key that is a valid enum member but is not listed above.
                    throw new ArgumentOutOfRangeException("key: " + key);
            }
        }
    }
}
