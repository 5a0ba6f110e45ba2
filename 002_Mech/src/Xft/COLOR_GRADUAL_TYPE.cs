/*
 * Color gradual modes numbered 0 to 3 by declaration order, with CLAMP first.
 */
namespace Xft
{
    public enum COLOR_GRADUAL_TYPE
    {
        CLAMP,
        LOOP,
        REVERSE,
        CURVE,
    }
}
