/*
 * Keeps the player's settings in sync with the server. An SM_PLAYER_SETTINGS packet carries JSON
 * with a settings list. Each element's key string is parsed to a PlayerSettingKey, and its value
 * is decoded by Deserialize and stored in the player's PlayerSettings. SetPlayerSetting goes the
 * other way: it encodes one value with Serialize, stores it locally and sends it in an update
 * packet. Deserialize and Serialize pick the value's JSON shape from the key and must list the
 * same keys.
 */
using System;
using Mech.Config;
using Mech.GameData;
using Mech.Network.Packets;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Util;

namespace Mech.Model.Player.Settings
{
    class PlayerSettingsManager
    {
        /// <summary>
        /// Injected, and used only to send setting updates.
        /// </summary>
        [Inject]
        private Connection connection;

        /// <summary>
        /// Incoming values go straight into PlayerSettings.Set and are not sent back to the server,
        /// unlike in SetPlayerSetting.
        /// </summary>
        [PacketListener]
        private void On_SM_PLAYER_SETTINGS(SM_PLAYER_SETTINGS packet)
        {
            JSONInStream input = new JSONInStream(packet.json);
            // The callback runs once per element of the settings array, receiving the index and a
            // stream over that element.
            input.List("settings", delegate(int index, JSONInStream elementStream)
            {
                String keyStr;
                elementStream.Start(0).Content("key", out keyStr);
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
                // matches no key.
                PlayerSettingKey key = GetKey(keyStr);
                // GameContainer.Player must already exist when this packet arrives.
                GameContainer.Player.PlayerSettings.Set(key, Deserialize(key, elementStream));
            });
        }

        /// <summary>
        /// Serializing first means an unsupported key throws before the local store changes or
        /// anything is sent. The local value is then set before the packet goes out, so readers see
        /// the new value at once.
        /// </summary>
        public void SetPlayerSetting(PlayerSettingKey key, object value)
        {
            String stringValue = Serialize(key, value);
            GameContainer.Player.PlayerSettings.Set(key, value);
            // Each call sends a one-element updates array, so several changes mean several
            // packets.
            connection.SendPacket(new CM_UPDATE_PLAYER_SETTINGS()
            {
                updates = new[]
                {
                    new PlayerSettingPairPacketData()
                    {
                        key = key,
                        value = stringValue
                    }
                }
            });
        }

        /// <summary>
        /// Used only for incoming keys; outgoing packets carry the enum value itself.
        /// </summary>
        private PlayerSettingKey GetKey(String key)
        {
            return (PlayerSettingKey) Enum.Parse(typeof(PlayerSettingKey), key);
        }

        /// <summary>
        /// Every tutorial, assistance and color slot key holds a single int under "value". The two
        /// example keys hold lists of ints or strings, and any other key throws
        /// ArgumentOutOfRangeException. A new key needs a case here and in Serialize.
        /// </summary>
        public object Deserialize(PlayerSettingKey key, JSONInStream input)
        {
            switch (key)
            {
                case PlayerSettingKey.TUTORIAL_1:
                case PlayerSettingKey.TUTORIAL_2:
                case PlayerSettingKey.TUTORIAL_3:
                case PlayerSettingKey.TUTORIAL_4:
                case PlayerSettingKey.TUTORIAL_5:
                case PlayerSettingKey.TUTORIAL_6:
                case PlayerSettingKey.TUTORIAL_7:
                case PlayerSettingKey.ASSISTANCE_1_1:
                case PlayerSettingKey.ASSISTANCE_2_1:
                case PlayerSettingKey.ASSISTANCE_2_2:
                case PlayerSettingKey.ASSISTANCE_2_3:
                case PlayerSettingKey.ASSISTANCE_3_1:
                case PlayerSettingKey.ASSISTANCE_3_2:
                case PlayerSettingKey.ASSISTANCE_3_3:
                case PlayerSettingKey.ASSISTANCE_3_4:
                case PlayerSettingKey.ASSISTANCE_4_1:
                case PlayerSettingKey.ASSISTANCE_4_2:
                case PlayerSettingKey.ASSISTANCE_4_3:
                case PlayerSettingKey.ASSISTANCE_5_1:
                case PlayerSettingKey.ASSISTANCE_5_2:
                case PlayerSettingKey.ASSISTANCE_6_1:
                case PlayerSettingKey.ASSISTANCE_6_2:
                case PlayerSettingKey.ASSISTANCE_7_1:
                case PlayerSettingKey.ASSISTANCE_7_2:
                case PlayerSettingKey.ASSISTANCE_8_1:
                case PlayerSettingKey.ASSISTANCE_8_2:
                case PlayerSettingKey.ASSISTANCE_8_3:
                case PlayerSettingKey.ASSISTANCE_9_1:
                case PlayerSettingKey.COLOR_SLOT_1:
                case PlayerSettingKey.COLOR_SLOT_2:
                case PlayerSettingKey.COLOR_SLOT_3:
                case PlayerSettingKey.COLOR_SLOT_4:
                case PlayerSettingKey.COLOR_SLOT_5:
                case PlayerSettingKey.COLOR_SLOT_6:
                    // This reads the same field name that SerializeInt writes, so a round trip
                    // reads back what SetPlayerSetting sent.
                    return ConfigHelper.DeserializeInt("value", input);

                case PlayerSettingKey.EXAMPLE_LIST_INT_VALUE:
                    // The element reader is passed as a method group, so list keys reuse the
                    // scalar readers.
                    return ConfigHelper.DeserializeSimpleList(input, ConfigHelper.DeserializeInt);
                case PlayerSettingKey.EXAMPLE_LIST_STRING_VALUE:
                    return ConfigHelper.DeserializeSimpleList(input, ConfigHelper.DeserializeString);
                default:
                    throw new ArgumentOutOfRangeException("key: " + key);
            }
        }

        /// <summary>
        /// Mirrors Deserialize case for case. The value must already be of the type that key's
        /// serializer expects.
        /// </summary>
        public String Serialize(PlayerSettingKey key, object value)
        {
            // A fresh stream is made for each call, so the returned string holds only this one
            // value.
            JSONOutStream jsonOutStream = new JSONOutStream();
            switch (key)
            {
                case PlayerSettingKey.TUTORIAL_1:
                case PlayerSettingKey.TUTORIAL_2:
                case PlayerSettingKey.TUTORIAL_3:
                case PlayerSettingKey.TUTORIAL_4:
                case PlayerSettingKey.TUTORIAL_5:
                case PlayerSettingKey.TUTORIAL_6:
                case PlayerSettingKey.TUTORIAL_7:
                case PlayerSettingKey.ASSISTANCE_1_1:
                case PlayerSettingKey.ASSISTANCE_2_1:
                case PlayerSettingKey.ASSISTANCE_2_2:
                case PlayerSettingKey.ASSISTANCE_2_3:
                case PlayerSettingKey.ASSISTANCE_3_1:
                case PlayerSettingKey.ASSISTANCE_3_2:
                case PlayerSettingKey.ASSISTANCE_3_3:
                case PlayerSettingKey.ASSISTANCE_3_4:
                case PlayerSettingKey.ASSISTANCE_4_1:
                case PlayerSettingKey.ASSISTANCE_4_2:
                case PlayerSettingKey.ASSISTANCE_4_3:
                case PlayerSettingKey.ASSISTANCE_5_1:
                case PlayerSettingKey.ASSISTANCE_5_2:
                case PlayerSettingKey.ASSISTANCE_6_1:
                case PlayerSettingKey.ASSISTANCE_6_2:
                case PlayerSettingKey.ASSISTANCE_7_1:
                case PlayerSettingKey.ASSISTANCE_7_2:
                case PlayerSettingKey.ASSISTANCE_8_1:
                case PlayerSettingKey.ASSISTANCE_8_2:
                case PlayerSettingKey.ASSISTANCE_8_3:
                case PlayerSettingKey.ASSISTANCE_9_1:
                case PlayerSettingKey.COLOR_SLOT_1:
                case PlayerSettingKey.COLOR_SLOT_2:
                case PlayerSettingKey.COLOR_SLOT_3:
                case PlayerSettingKey.COLOR_SLOT_4:
                case PlayerSettingKey.COLOR_SLOT_5:
                case PlayerSettingKey.COLOR_SLOT_6:
                    ConfigHelper.SerializeInt("value", value, jsonOutStream);
                    break;
                case PlayerSettingKey.EXAMPLE_LIST_INT_VALUE:
                    ConfigHelper.SerializeSimpleList(value, jsonOutStream, ConfigHelper.SerializeInt);
                    break;
                case PlayerSettingKey.EXAMPLE_LIST_STRING_VALUE:
                    ConfigHelper.SerializeSimpleList(value, jsonOutStream, ConfigHelper.SerializeString);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("key: " + key);
            }
            return jsonOutStream.Serialize();
        }
    }
}
