/*
 * Per-player setting values stored as objects by key. Get returns the default when a key is absent
 * and casts otherwise, so a stored value of a different type throws InvalidCastException.
 */
using System.Collections.Generic;

namespace Mech.Model.Player.Settings
{
    public class PlayerSettings
    {
        private readonly Dictionary<PlayerSettingKey, object> Values = new Dictionary<PlayerSettingKey, object>();

        public T Get<T>(PlayerSettingKey key, T defaultValue = default(T))
        {
            if (!Values.ContainsKey(key))
            {
                return defaultValue;
            }
            return (T) Values[key];
        }

        internal void Set(PlayerSettingKey key, object value)
        {
            Values[key] = value;
        }
    }
}
