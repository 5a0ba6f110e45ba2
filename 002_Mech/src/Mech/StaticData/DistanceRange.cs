/*
 * Distance bands between fighters, from melee to out of range.
 */
namespace Mech.StaticData
{
    public enum DistanceRange
    {
        MeleeRange,
        ShortRange,
        MidRange,
        LongRange,
        OutOfRange
    }
}
