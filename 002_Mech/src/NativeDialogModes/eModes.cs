/*
 * Two native dialog modes, 0 and 1; WEBVIEW_DIALOG_MODE is the default.
 */
namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE = 0,
        FAST_APP_SWITCH_SHARE_DIALOG = 1,
    }
}
