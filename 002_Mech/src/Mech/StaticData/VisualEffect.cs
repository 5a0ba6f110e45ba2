/*
 * Visual effect kinds; NONE is value 0 and the default.
 */
namespace Mech.StaticData
{
    public enum VisualEffect
    {
        NONE,
        STUN,
        DASH,
        ABSORB
    }
}
