/*
 * Typed list controller whose items are technology entry controllers.
 */
namespace Mech.UI.Views 
{
    using global::Mech.UI.Views.DynamicViews;

	public class UIListTechnologyViewController : UIListController<TechnologyViewDynamicController>
	{
	
	}
}
