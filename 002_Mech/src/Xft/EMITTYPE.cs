/*
 * Emitter shapes numbered 0 to 5 implicitly in order, so Mesh is 5.
 */
namespace Xft
{
    public enum EMITTYPE
    {
        POINT,
        BOX,
        SPHERE,
        CIRCLE,
        LINE,
        Mesh
    }
}
