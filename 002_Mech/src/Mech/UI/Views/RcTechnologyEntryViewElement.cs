/*
 * Parts of one technology entry, numbered 0 to 6. btn_research is 0, which is also the default
 * value of the type.
 */
namespace Mech.UI.Views
{
    public enum RcTechnologyEntryViewElement
    {
        btn_research = 0,
        grp_requirements = 1,
        lbl_required_skill_name = 2,
        lbl_technology_description = 3,
        lbl_technology_lvl = 4,
        lbl_technology_name = 5,
        sprite_technology_icon = 6,
    }
}
