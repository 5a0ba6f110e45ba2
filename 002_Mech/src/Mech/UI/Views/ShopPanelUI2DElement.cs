/*
 * Shop panel elements 0 to 8 with explicit values, alphabetical within each prefix.
 */
namespace Mech.UI.Views
{
    public enum ShopPanelUI2DElement
    {
        btn_credits = 0,
        btn_hide = 1,
        btn_parts = 2,
        btn_power_up = 3,
        btn_resources = 4,
        btn_sale = 5,
        btn_vip = 6,
        grp_content = 7,
        lbl_packs_cnt = 8,
    }
}
