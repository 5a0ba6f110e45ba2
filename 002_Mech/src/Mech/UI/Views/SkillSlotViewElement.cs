/*
 * Skill slot elements 0 to 5, with explicit values and alphabetical by prefix.
 */
namespace Mech.UI.Views
{
    public enum SkillSlotViewElement
    {
        btn_action = 0,
        lbl_count = 1,
        lbl_focus_cost = 2,
        lbl_no_required_focus = 3,
        sprite_skill_bg = 4,
        sprite_skill_icon = 5,
    }
}
