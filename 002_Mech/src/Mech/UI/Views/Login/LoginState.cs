/*
 * Login screen states numbered 0 to 4; the enum is internal, so only code in the same assembly can
 * use it.
 */
namespace Mech.UI.Views.Login
{
    internal enum LoginState
    {
        CONNECTING_TO_SERVER = 0,
        NOT_LOGGED_IN = 1,
        ACCOUNT_CREATION = 2,
        ACCOUNT_LOGIN_INFO = 3,
        LOGGIN_IN = 4,
    }
}
