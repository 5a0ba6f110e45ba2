/*
 * Settings panel elements 0 to 10, alphabetical by prefix. Explicit values keep each number fixed
 * when new names are inserted.
 */
namespace Mech.UI.Views
{
    public enum SettingsPanelUI2DElement
    {
        btn_connect_with_fb = 0,
        btn_hide = 1,
        btn_log_out = 2,
        btn_save_account_info = 3,
        btn_toggle_sound = 4,
        grp_connected_with_fb = 5,
        grp_not_connected_with_fb = 6,
        input_acc_id = 7,
        input_password = 8,
        lbl_facebook_id = 9,
        lbl_volume_state = 10,
    }
}
