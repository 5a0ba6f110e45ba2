/*
 * Skill effect popup labels numbered 0 and 1; lbl_skill_name is 0 here as well.
 */
namespace Mech.UI.Views
{
    public enum SkillEffectPopupViewElement
    {
        lbl_skill_name = 0,
        lbl_value = 1,
    }
}
