/*
 * Single member btn_next with value 0, also the type's default.
 */
namespace Mech.UI.Views
{
    public enum TutorialPopupViewElement
    {
        btn_next = 0,
    }
}
