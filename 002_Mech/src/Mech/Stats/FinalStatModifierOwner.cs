/*
 * Modifier owner whose identity is its stat type alone. Two instances for the same stat are equal
 * and share a hash code.
 */
using Mech.StaticData;

namespace Mech.Stats
{
    public class FinalStatModifierOwner : StatModifierOwner
    {
        private readonly StatType stat;

        public FinalStatModifierOwner(StatType statType)
        {
            stat = statType;
        }

        protected bool Equals(FinalStatModifierOwner other)
        {
            return stat == other.stat;
        }

        public override bool Equals(object obj)
        {
            var other = obj as FinalStatModifierOwner;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            // The enum's int value. It feeds into StatModifierProxy's hash.
            return (int) stat;
        }
    }
}
