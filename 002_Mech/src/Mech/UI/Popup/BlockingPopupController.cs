/*
 * Shows one message label while open. The text comes either from a plain string or from a
 * LocalizedMessage, set through one of the two SetBlockingMessage overloads before the popup is
 * enabled.
 */
using Mech.UI.Views;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.UI.Popup;
using ToolboxScripts.UI;
using UnityEngine;

namespace Mech.UI.Popup
{
    public class BlockingPopupController : PopupController
    {
        private const string VIEW_FILE_PATH = "Popups/BlockingPopupView";

        private LocalizedMessage localizedMessage;

        private string blockingMessage = string.Empty;

        public void SetBlockingMessage(string blockingMessage)
        {
            this.blockingMessage = blockingMessage;
        }

        protected override void OnEnabled()
        {
            // A non-empty plain string takes precedence. Setting a LocalizedMessage does not clear
            // the string, so the string must be reset to string.Empty before the localized message
            // can show.
            if (blockingMessage == string.Empty)
            {
                UIView.SetLabel(BlockingPopupViewElement.Message, localizedMessage);
            }
            else
            {
                UIView.SetLabel(BlockingPopupViewElement.Message, blockingMessage);
            }
        }

        public override string ViewFilePath
        {
            get
            {
                return VIEW_FILE_PATH;
            }
        }

        public void SetBlockingMessage(LocalizedMessage localizedMessage)
        {
            this.localizedMessage = localizedMessage;
        }
    }
}
