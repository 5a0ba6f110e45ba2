namespace Mech.Battle.Pvp
{
    /// <summary>
    /// How an attack landed. Only HIT and CRITICAL_HIT deal damage (see HitResultHelper). Travels
    /// as one byte, the index in declaration order.
    /// </summary>
    public enum HitResult
    {
        HIT,
        CRITICAL_HIT,
        EVADE,
        MISS,
        OUT_OF_RANGE
    }
}
