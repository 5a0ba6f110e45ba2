/*
 * Refuel popup elements, numbered 0 to 4 explicitly.
 */
namespace Mech.UI.Views
{
    public enum RefuelPopupViewElement
    {
        btn_ask_friends = 0,
        btn_close_popup = 1,
        btn_refuel = 2,
        lbl_cost = 3,
        lbl_message = 4,
    }
}
