/*
 * Shows an informational message with a close button. A non-empty plain string set through
 * `SetInfoMessage` takes precedence over a localized message. Whichever is set must be in place
 * before the popup is enabled.
 */
using Mech.Network;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;
using UnityEngine;
using Mech.UI.Views;

namespace Mech.UI.Popup
{
    public class InformationPopupController : PopupController
    {
        private ToolboxScripts.UI.LocalizedMessage localizedMessage;
        private string message = string.Empty;

        public InformationPopupController()
        {
        }

        protected override void OnEnabled()
        {

            // Empty means no plain text was given, so the localized message is shown instead, even
            // if it was never set.
            if (message == string.Empty)
            {
                UIView.SetLabel(InformationPopupViewElement.Message, localizedMessage);
            }
            else
            {
                UIView.SetLabel(InformationPopupViewElement.Message, message);
            }

            UIView.SetButtonHandler(InformationPopupViewElement.Btn_Close, a =>
                                    {      
                                        Destroy();
                                    });
        }

        public override string ViewFilePath
        {
            get
            {
                return "Popups/InformationPopupView";
            }
        }
        
        public void SetInfoMessage(string msg)
        {
            message = msg;
        }
        
        public void SetInfoMessage(ToolboxScripts.UI.LocalizedMessage localizedMessage)
        {
            this.localizedMessage = localizedMessage;
        }
    }
}
