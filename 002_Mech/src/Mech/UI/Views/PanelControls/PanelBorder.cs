/*
 * Panel border sides 1 to 4, with NONE as 0, which is also the value of an uninitialized field of
 * this type.
 */
namespace Mech.UI.Views.PanelControls
{
    public enum PanelBorder
    {
        NONE = 0,
        TOP = 1,
        LEFT = 2,
        RIGHT = 3,
        BOTTOM = 4,
    }
}
