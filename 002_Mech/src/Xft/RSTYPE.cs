/*
 * Three members numbered by declaration order: NONE 0, SIMPLE 1 and CURVE 2.
 */
namespace Xft
{
    public enum RSTYPE
    {
        NONE,
        SIMPLE,
        CURVE
    }
}
