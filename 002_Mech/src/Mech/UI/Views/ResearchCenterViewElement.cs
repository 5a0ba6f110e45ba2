/*
 * Research center elements, numbered 0 to 3 with explicit values.
 */
namespace Mech.UI.Views
{
    public enum ResearchCenterViewElement
    {
        btn_hide = 0,
        btn_reset_research = 1,
        lbl_research_points = 2,
        uilist_tchnologies = 3,
    }
}
