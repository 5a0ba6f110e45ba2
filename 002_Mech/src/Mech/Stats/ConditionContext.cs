/*
 * Lazily created key-to-object map that conditions attach to a value. It also has a public Owner
 * field.
 */
using System.Collections.Generic;

namespace Mech.Stats
{
    public class ConditionContext
    {	        
        private Dictionary<ConditionKey, object> values;
        public object Owner;

        public ConditionContext()
        {
        }

        /// <summary>
        /// Creates the map on first write and overwrites any earlier value for the key. Returns
        /// itself so calls can be chained.
        /// </summary>
        public ConditionContext with(ConditionKey key, object value)
        {
            initContext ();
            values [key] = value;
            return this;
        }

        public object getValue(ConditionKey key)
        {
            object value;
            // A key that was never written returns null, as does a context that was never written
            // to. Neither case can be told apart from a stored null.
            if (values == null || !values.TryGetValue(key, out value))
            {
                return null;
            }
            return value;
        }
        			
        private void initContext()
        {
            if (values == null) 
                values = new Dictionary<ConditionKey, object>();
        }

    }
}
