using Mech.UI.Views.DynamicViews;

namespace Mech.UI.Views.MainMenu.Mailbox
{
    /// <summary>
    /// List type for mail entries. It is needed so the mailbox panel can fetch it by component type.
    /// </summary>
    public class UIListMailViewController : UIListController<MailViewDynamicController>
    {
    }
}
