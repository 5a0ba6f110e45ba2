/*
 * Shop confirm popup elements 0 to 12, alphabetical by prefix. btn_close and btn_close_popup are
 * separate members with values 0 and 1.
 */
namespace Mech.UI.Views
{
    public enum ShopConfirmPopupViewElement
    {
        btn_close = 0,
        btn_close_popup = 1,
        btn_continue = 2,
        btn_max = 3,
        btn_min = 4,
        btn_minus = 5,
        btn_plus = 6,
        grp_credits_cost = 7,
        grp_diamond_cost = 8,
        lbl_count = 9,
        lbl_credits_cost = 10,
        lbl_diamond_cost = 11,
        lbl_title = 12,
    }
}
