/*
 * Computes stats by sending a starting value through the modifiers stored for its stat type. Each
 * stat type keeps its own sorted set. A modifier is added under an owner and wrapped in a
 * StatModifierProxy unless it already is one. It is removed by owner through endModifier.
 * Subclasses supply base values through getBaseStatValue and can react to changes by overriding
 * the two hook methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mech.Stats.Modifiers;
using Mech.StaticData;
using UnityEngine;

namespace Mech.Stats.Calculator
{
    public abstract class StatsCalculator
    {
        /// <summary>
        /// One set per stat type. applyModifiers creates each set the first time its type gets a
        /// modifier. A set stays in the dictionary after it becomes empty.
        /// </summary>
        protected readonly Dictionary<StatType, StatsModifierProxySortedSet> statsModifiers =
            new Dictionary<StatType, StatsModifierProxySortedSet>();

        protected StatsCalculator()
        {
        }

        public virtual float getBaseStatValue(StatType statType)
        {
            return 0.0f;
        }

        /// <summary>
        /// The getStat overloads form a chain: base value, then a new Stat, then the modifier pass
        /// in the internal overload.
        /// </summary>
        public Stat getStat(StatType statType)
        {
            return getStat(statType, getBaseStatValue(statType));
        }

        public Stat getStat(StatType statType, float baseStat)
        {
            return getStat(statType, new Stat(statType, baseStat));
        }

        /// <summary>
        /// Reuses the caller's Stat object. Its type and current value are overwritten before
        /// modifiers run.
        /// </summary>
        public Stat getStat(StatType statType, float baseStat, Stat stat)
        {
            stat.FillStatData(statType, baseStat);
            return getStat(statType, stat);
        }

        internal virtual Stat getStat(StatType statType, Stat stat)
        {
            // With no modifiers registered, the stat comes back unchanged. For example, a base of
            // 50 stays 50.
            if (!statsModifiers.ContainsKey(statType))
            {
                return stat;
            }

            StatsModifierProxySortedSet mods = statsModifiers[statType];

            // The set yields modifiers in ascending CompareTo order, so lower priorities run
            // first: 10 runs before 40. Each modifier changes the same Stat in place, so it sees
            // the result of the ones before it.
            foreach (StatModifierProxy modifier in mods)
            {
                // A modifier whose Validate fails is skipped for this calculation only. It stays
                // registered.
                if (modifier.Validate(stat))
                {
                    modifier.Apply(stat);
                }
            }

            return stat;
        }

        /// <summary>
        /// A null StatModifiers only logs a warning. Nothing is added and onStatsChange is not
        /// called.
        /// </summary>
        public void addModifier(StatModifierOwner modOwner, StatModifiers functions)
        {
            if (functions == null)
            {
                Debug.LogWarning("addModifier: " + modOwner + " functions is null");
                return;
            }

            applyModifiers(modOwner, functions.Modifiers);
        }

        public void addModifier(StatModifierOwner modOwner, params StatModifier[] statModifiers)
        {
            applyModifiers(modOwner, statModifiers);
        }

        /// <summary>
        /// The collection is non-generic, so the foreach casts each element to StatModifier.
        /// </summary>
        private void applyModifiers(StatModifierOwner modOwner, IEnumerable modifiers)
        {
            if (modifiers == null)
            {
                Debug.LogWarning("applyModifiers: " + modOwner + " modifiers is null");
                return;
            }

            var statTypes = new List<StatType>();
            foreach (StatModifier mod in modifiers)
            {
                // The hook fires for every modifier, including one that is then skipped as already
                // active.
                onBeforeStatChange(mod.GetType);
                StatsModifierProxySortedSet debMods = statsModifiers.ContainsKey(mod.GetType)
                    ? statsModifiers[mod.GetType]
                    : (statsModifiers[mod.GetType] = new StatsModifierProxySortedSet());

                // An existing proxy keeps its own owner; modOwner is used only when wrapping a
                // plain modifier.
                StatModifierProxy proxy = mod is StatModifierProxy
                    ? (StatModifierProxy) mod
                    : new StatModifierProxy(modOwner, mod);

                // The sorted set throws on a key it already holds, so a modifier already active
                // is only logged and skipped.
                if (debMods.Contains(proxy))
                {
                    Debug.Log("Modifier of " + modOwner + "is already active " + mod + " mods size " + debMods.Count);
                    continue;
                }

                debMods.Add(proxy);
                // Only newly added modifiers are recorded. A type appears once per modifier, so it
                // can appear more than once in the list.
                statTypes.Add(mod.GetType);
            }

            // Called once after the loop, even when the list is empty.
            onStatsChange(statTypes);
        }

        public void endModifier(StatModifierOwner modOwner)
        {
            // An owner may hold modifiers under several stat types, so every set is scanned.
            foreach (StatsModifierProxySortedSet mods in statsModifiers.Values)
            {
                // Matches are collected first and removed afterwards, because removing from a
                // SortedDictionary while enumerating it invalidates the enumerator.
                var modsToDelete = new HashSet<StatModifierProxy>();

                foreach (StatModifierProxy mod in mods)
                {
                    // Matching uses the owner's Equals. A new FinalStatModifierOwner for the same
                    // stat therefore matches the one stored earlier.
                    if (mod.GetOwner != null && mod.GetOwner.Equals(modOwner))
                    {
                        onBeforeStatChange(mod.GetType);

                        modsToDelete.Add(mod);
                    }
                }

                foreach (StatModifierProxy modifier in modsToDelete)
                {
                    mods.Remove(modifier);
                }
            }
        }

        /// <summary>
        /// Returns a copy, so callers can enumerate it while the calculator's sets change.
        /// </summary>
        public IEnumerable<StatModifierProxy> getModifiersFor(StatType statType)
        {
            return statsModifiers.ContainsKey(statType)
                ? new List<StatModifierProxy>(statsModifiers[statType])
                : new List<StatModifierProxy>();
        }

        protected virtual void onBeforeStatChange(StatType type)
        {
            //DO NOTHING
        }

        protected virtual void onStatsChange(IEnumerable<StatType> stats)
        {
            //DO NOTHING
        }

        /// <summary>
        /// A set backed by a SortedDictionary with dummy bool values. Both ordering and duplicate
        /// detection come from StatModifierProxy.CompareTo, not from Equals. Enumeration yields the
        /// keys in sorted order.
        /// </summary>
        public class StatsModifierProxySortedSet : ICollection<StatModifierProxy>
        {
            private readonly SortedDictionary<StatModifierProxy, bool> map;

            public StatsModifierProxySortedSet()
            {
                map = new SortedDictionary<StatModifierProxy, bool>();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public IEnumerator<StatModifierProxy> GetEnumerator()
            {
                return map.Keys.GetEnumerator();
            }

            public void Add(StatModifierProxy item)
            {
                map.Add(item, true);
            }

            public void Clear()
            {
                map.Clear();
            }

            public bool Contains(StatModifierProxy item)
            {
                return map.ContainsKey(item);
            }

            public void CopyTo(StatModifierProxy[] array, int arrayIndex)
            {
                map.Keys.CopyTo(array, arrayIndex);
            }

            public bool Remove(StatModifierProxy item)
            {
                return map.Remove(item);
            }

            public int Count
            {
                get { return map.Count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }
        }
    }
}
