/*
 * Asks a yes/no question. One of two SetPopupValues overloads stores a plain or localized message
 * together with a confirm callback and a cancel callback. OnEnabled shows the message and wires
 * the Yes and No buttons, and either button runs its callback and then destroys the popup.
 */
using System;
using Mech.UI.Views;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.UI.Popup;
using ToolboxScripts.UI;
using UnityEngine;

namespace Mech.UI.Popup
{
    public class ConfirmationPopupController : PopupController
    {
        private const string VIEW_FILE_PATH = "Popups/ConfirmationPopupView";

        private string message;
        private LocalizedMessage localizedMessage;
        private Action confirmationCallback;
        private Action cancelCallback;

        public void SetPopupValues(string message, Action confirmationCallback, Action cancelCallback)
        {
            this.message = message;
            this.confirmationCallback = confirmationCallback;
            this.cancelCallback = cancelCallback;
        }

        protected override void OnEnabled()
        {
            // A localized message, once set, takes precedence over the plain string. The string
            // overload leaves localizedMessage unchanged, so a localized value set earlier would
            // still be shown.
            if (localizedMessage != null)
            {
                UIView.SetLabel(ConfirmationPopupViewElement.Message, localizedMessage);
            }
            else
            {
                UIView.SetLabel(ConfirmationPopupViewElement.Message, message);
            }

            UIView.SetButtonHandler(ConfirmationPopupViewElement.Yes, OnConfirmationClicked)
				  .SetButtonHandler(ConfirmationPopupViewElement.No, OnCancelClicked);
        }

        private void OnConfirmationClicked(UIElement element)
        {
            DisablePopup(confirmationCallback);
        }

        private void OnCancelClicked(UIElement element)
        {
            DisablePopup(cancelCallback);
        }

        private void DisablePopup(Action resultCallback)
        {
            // Either callback may be null, in which case the popup simply closes. A non-null
            // callback runs before Destroy is called.
            if (resultCallback != null)
            {
                resultCallback();
            }

            Destroy();
        }

        public override string ViewFilePath
        {
            get
            {
                return VIEW_FILE_PATH;
            }
        }

        public void SetPopupValues(LocalizedMessage localizedMessage, Action confirmCallback, Action cancelCallback)
        {
            this.localizedMessage = localizedMessage;
            this.confirmationCallback = confirmCallback;
            this.cancelCallback = cancelCallback;
        }
    }
}
