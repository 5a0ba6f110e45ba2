/*
 * Tutorial assistance popup elements, numbered 0 and 1.
 */
namespace Mech.UI.Views
{
    public enum TutorialAssistancePopupViewElement
    {
        btn_close = 0,
        lbl_desc = 1,
    }
}
