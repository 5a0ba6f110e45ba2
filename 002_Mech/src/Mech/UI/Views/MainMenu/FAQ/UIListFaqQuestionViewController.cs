/*
 * Holds FAQ question rows and adds no behavior of its own.
 */
using UI.List;

namespace Mech.UI.Views.MainMenu.FAQ
{
    public class UIListFaqQuestionViewController : UIListController<FaqQuestionDynamicController>
    {
    }
}
