/*
 * Resource shop panel elements 0 to 8, listed alphabetically with explicit values, so a new member
 * takes 9.
 */
namespace Mech.UI.Views
{
    public enum ResourcesShopPanelUI2DElement
    {
        btn_add_diamonds = 0,
        btn_buy_drone = 1,
        btn_close = 2,
        btn_refuel = 3,
        grp_drones = 4,
        lbl_diamond_count = 5,
        lbl_drone_price = 6,
        lbl_fuel = 7,
        pb_fuel = 8,
    }
}
