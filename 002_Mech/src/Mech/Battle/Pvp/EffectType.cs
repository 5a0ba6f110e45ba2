namespace Mech.Battle.Pvp
{
    /// <summary>
    /// What a skill effect does: damage, heal, an extra hit, focus damage, a lasting effect with
    /// nested effects, or a knock-back. Travels as one byte, the index in declaration order.
    /// </summary>
    public enum EffectType
    {
        DMG,
        HEAL,
        EXTRA_HIT,
        FOCUS_DMG,
        DURATION,
        KNOCK_BACK
    }
}
