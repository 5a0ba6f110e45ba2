/*
 * Single member Items with value 0, which is also the type's default.
 */
namespace Mech.UI.Views
{
    public enum ScrollViewElement
    {
        Items = 0,
    }
}
