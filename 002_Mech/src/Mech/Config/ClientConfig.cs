/*
 * Holds client configuration values keyed by ClientConfigKey; Get casts the stored object to T and
 * throws if the key is absent or the cast fails.
 */
using System.Collections.Generic;
using Mech.Analytics;

namespace Mech.Config
{
    public class ClientConfig
    {
        private readonly Dictionary<ClientConfigKey, object> Values = new Dictionary<ClientConfigKey, object>();

        public ClientConfig() {}

        public T Get<T>(ClientConfigKey key)
        {
            return (T)Values[key];
        }

        internal void Set(ClientConfigKey key, object value) {
            Values[key] = value;
        }
    }
}
