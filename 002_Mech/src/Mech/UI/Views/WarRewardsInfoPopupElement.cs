/*
 * War rewards info popup elements, numbered 0 to 2 explicitly.
 */
namespace Mech.UI.Views
{
    public enum WarRewardsInfoPopupElement
    {
        btn_close = 0,
        grp_allies_list = 1,
        lbl_title = 2,
    }
}
