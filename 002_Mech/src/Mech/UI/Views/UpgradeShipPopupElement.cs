/*
 * Upgrade ship popup elements numbered 0 and 1 with explicit values.
 */
namespace Mech.UI.Views
{
    public enum UpgradeShipPopupElement
    {
        btn_tap_anywhere_to_continue = 0,
        lbl_reward = 1,
    }
}
