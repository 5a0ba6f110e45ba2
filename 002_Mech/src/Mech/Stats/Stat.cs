/*
 * Mutable value that modifiers read and change in place. It extends ConditionContext so callers
 * can attach condition values for Validate to check.
 */
using Mech.StaticData;
using System;
using System.Text;

namespace Mech.Stats
{
    public class Stat : ConditionContext
    {
        public float Current;
        public StatType StatType;

        public Stat()
        {
        }

        public Stat(StatType statType, float Base)
        {
            FillStatData(statType, Base);
        }

        /// <summary>
        /// Wraps the base with method so chaining keeps the Stat type.
        /// </summary>
        public Stat With(ConditionKey key, object value)
        {
            this.with(key, value);
            return this;
        }

        public void FillStatData(StatType statType, float statBase)
        {
            StatType = statType;
            FillStatData(statBase);
        }

        public void FillStatData(float statBase)
        {
            Current = statBase;
        }

        public void AddToCurrent(float value)
        {
            Current += value;
        }

        /// <summary>
        /// Turns a percentage into a fraction without touching Current. For example, 25 gives 0.25.
        /// </summary>
        public float GetMultiplier(float delta)
        {
            return delta/100.0F;
        }

        public float GetCurrent()
        {
            return Current;
        }
        
        public int GetCurrentInt()
        {
            // Banker's rounding: 2.5 gives 2 and 3.5 gives 4.
            return (int) Math.Round(Current);
        }

        public override string ToString()
        {
            var result = new StringBuilder();

            result.Append("Stat [StatType=");
            result.Append(StatType);
            result.Append(", current=");
            result.Append(Current);
            result.Append("]");

            return result.ToString();
        }
    }
}
