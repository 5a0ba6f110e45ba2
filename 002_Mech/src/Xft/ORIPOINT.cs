/*
 * Nine members numbered 0 to 8 by declaration order. CENTER is 0, which is also the default, and
 * RIGHT_CENTER is 8.
 */
namespace Xft
{
    public enum ORIPOINT
    {
        CENTER,
        LEFT_UP,
        LEFT_BOTTOM,
        RIGHT_BOTTOM,
        RIGHT_UP,
        BOTTOM_CENTER,
        TOP_CENTER,
        LEFT_CENTER,
        RIGHT_CENTER,
    }
}
