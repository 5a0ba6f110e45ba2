/*
 * Direction kinds numbered 0 to 3 by order; Planar is the default value.
 */
namespace Xft
{
    public enum DIRECTION_TYPE
    {
        Planar,
        Cone,
        Sphere,
        Cylindrical
    }
}
