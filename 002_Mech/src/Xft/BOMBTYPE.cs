/*
 * Bomb shapes with implicit values, from Planar 0 through Cylindrical 2.
 */
namespace Xft
{
    public enum BOMBTYPE
    {
        Planar,
        Spherical,
        Cylindrical
    }
}
