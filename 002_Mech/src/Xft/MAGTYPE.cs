/*
 * Two members, Fixed 0 and Curve 1; the trailing comma adds no member.
 */
namespace Xft
{
    public enum MAGTYPE
    {
        Fixed,
        Curve,
    }
}
