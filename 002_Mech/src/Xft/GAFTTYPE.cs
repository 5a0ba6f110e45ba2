/*
 * Two members numbered by declaration order: Planar is 0 and Spherical is 1.
 */
namespace Xft
{
    public enum GAFTTYPE
    {
        Planar,
        Spherical
    }
}
