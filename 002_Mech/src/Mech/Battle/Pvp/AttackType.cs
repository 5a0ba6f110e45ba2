namespace Mech.Battle.Pvp
{
    /// <summary>
    /// Which arm attacks: the left, the right, or both at once. Travels as one byte, the index in
    /// declaration order.
    /// </summary>
    public enum AttackType
    {
        LEFT,
        RIGHT,
        DUAL
    }
}
