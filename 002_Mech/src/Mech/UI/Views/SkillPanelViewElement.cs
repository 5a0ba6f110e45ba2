/*
 * Skill group k has value k - 1, so grp_skill_5 is 4; the other two members follow at 5 and 6.
 */
namespace Mech.UI.Views
{
    public enum SkillPanelViewElement
    {
        grp_skill_1 = 0,
        grp_skill_2 = 1,
        grp_skill_3 = 2,
        grp_skill_4 = 3,
        grp_skill_5 = 4,
        lbl_preparing_for_execution = 5,
        panel_skill_bar = 6,
    }
}
