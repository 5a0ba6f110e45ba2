/*
 * Four shop confirmation kinds; NORMAL is 0, so default(ShopConfirmType) is NORMAL.
 */
namespace Mech.UI.Popup
{
    public enum ShopConfirmType
    {
        NORMAL,
        DIAMONDS,
        CREDITS,
        TOKENS,
    }
}
