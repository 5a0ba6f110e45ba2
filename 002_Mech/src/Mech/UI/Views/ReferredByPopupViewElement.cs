/*
 * Referral popup elements numbered 0 to 3 with fixed explicit values.
 */
namespace Mech.UI.Views
{
    public enum ReferredByPopupViewElement
    {
        btn_close = 0,
        btn_send = 1,
        input_referred_by = 2,
        lbl_error = 3,
    }
}
