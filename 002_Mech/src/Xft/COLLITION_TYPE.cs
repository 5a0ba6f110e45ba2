/*
 * Two collision kinds numbered by declaration order: Sphere is 0 and CollisionLayer is 1.
 */
namespace Xft
{
    public enum COLLITION_TYPE
    {
        Sphere,
        CollisionLayer
    }
}
