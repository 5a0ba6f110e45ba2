/*
 * Emission methods by rate, distance or curve, numbered 0 to 2 implicitly.
 */
namespace Xft
{
    public enum EEmitWay
    {
        ByRate,
        ByDistance,
        ByCurve
    }
}
