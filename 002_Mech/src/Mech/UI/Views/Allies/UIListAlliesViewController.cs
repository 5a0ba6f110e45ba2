/*
 * Holds ally entry rows and adds no behavior of its own.
 */
using Mech.UI.Views.DynamicViews;
using UI.List;

namespace Mech.UI.Views.Allies
{
    public class UIListAlliesViewController : UIListController<AllyViewDynamicController>
    {
    }
}
