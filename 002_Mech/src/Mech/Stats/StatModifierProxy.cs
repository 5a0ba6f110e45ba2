/*
 * Ties a modifier to an owner and a stat type. Priority, value, validation, application and
 * conditions all delegate to the wrapped modifier. Hash, Equals and CompareTo are built only from
 * the owner, the conditions and the priority, and the calculator's sorted set uses them to order
 * modifiers and detect duplicates.
 */
using System;
using System.Text;
using Mech.Stats.Modifiers;
using Mech.StaticData;

namespace Mech.Stats
{
    public class StatModifierProxy : StatModifier, IComparable
    {
        private readonly StatModifierOwner owner;
        private readonly StatModifier proxied;
        /// <summary>
        /// Can differ from the wrapped modifier's type when the three-argument constructor is used.
        /// The calculator files proxies under this value.
        /// </summary>
        private readonly StatType stat;

        public StatModifierProxy(StatModifierOwner owner, StatModifier statFunction)
        {
            this.owner = owner;
            this.proxied = statFunction;
            this.stat = statFunction.GetType;
        }

        public StatModifierProxy(StatModifierOwner owner, StatModifier statFunction, StatType statEnum)
        {
            this.owner = owner;
            this.proxied = statFunction;
            this.stat = statEnum;
        }

        /// <summary>
        /// Combines the owner's hash and the conditions' hash; the wrapped modifier's value and
        /// stat type are not included. For example, owner hash 7 and conditions hash 3 give 31 ×
        /// (31 + 7) + 3 = 1181.
        /// </summary>
        public override int GetHashCode()
        {
            var result = 1;
            result = 31 * result + (owner == null ? 0 : owner.GetHashCode());
            result = 31 * result + GetConditions.GetHashCode();
            return result;
        }

        /// <summary>
        /// A non-proxy argument compares as equal (0).
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as StatModifierProxy;
            return other == null ? 0 : CompareTo(other);
        }

        /// <summary>
        /// Sorts by priority first, then by hash. Two proxies with equal priority and hash count as
        /// one key, and the set will not hold both. Priorities and hash values are compared
        /// directly, without subtraction.
        /// </summary>
        private int CompareTo(StatModifierProxy other)
        {
            int statPrio = GetPriority.CompareTo(other.GetPriority);
            return statPrio == 0 ? GetHashCode().CompareTo(other.GetHashCode()) : statPrio;
        }

        /// <summary>
        /// Two proxies are equal when the owners are both null or Equals each other. Conditions are
        /// compared only in the non-null case.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj == null)
            {
                return false;
            }

            var other = (StatModifierProxy) obj;

            if (owner == null)
            {
                if (other.owner != null)
                {
                    return false;
                }
            }
            else if (owner.Equals(other.owner))
            {
                if (!GetConditions.Equals(other.GetConditions))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public StatModifierOwner GetOwner
        {
            get { return owner; }
        }

        public override StatType GetType
        {
            get { return stat; }
        }

        public override int GetPriority
        {
            get { return proxied.GetPriority; }
        }

        /// <summary>
        /// The parameter shadows the owner field. The caller's argument, not the field, is passed
        /// on.
        /// </summary>
        public override float GetValue(object owner)
        {
            return proxied.GetValue(owner);
        }

        public override bool Validate(Stat statValue)
        {
            return proxied.Validate(statValue);
        }

        public override void Apply(Stat statValue)
        {
            proxied.Apply(statValue);
        }

        public override Conditions GetConditions
        {
            get { return proxied.GetConditions; }
        }

        public override string ToString()
        {
            var result = new StringBuilder("Proxy [name=");
            result.Append(proxied.GetType);
            result.Append(", value=");
            // Computes the value with the proxy's own owner.
            result.Append(GetValue(GetOwner));
            result.Append(", priority=");
            result.Append(GetPriority);
            result.Append(", Owner=");
            result.Append(owner);
            result.Append(", conditions=");
            result.Append(proxied.GetConditions);
            result.Append("]");
            return result.ToString();
        }
    }
}
