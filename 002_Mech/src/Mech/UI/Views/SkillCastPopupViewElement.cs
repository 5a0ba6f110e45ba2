/*
 * One member, lbl_skill_name, with value 0.
 */
namespace Mech.UI.Views
{
    public enum SkillCastPopupViewElement
    {
        lbl_skill_name = 0,
    }
}
