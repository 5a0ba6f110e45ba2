/*
 * Three members with implicit values: BILLBOARD 0, BILLBOARD_SELF 1 and XZ 2.
 */
namespace Xft
{
    public enum STYPE
    {
        BILLBOARD,
        BILLBOARD_SELF,
        XZ
    }
}
