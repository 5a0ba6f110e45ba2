namespace Mech.Stats
{
    /// <summary>
    /// Whatever adds stat modifiers (a mech part, a technology, a fixed final value). It declares
    /// no members: the calculator finds and removes an owner's modifiers by Equals and GetHashCode.
    /// </summary>
    public interface StatModifierOwner
    {
    }
}
