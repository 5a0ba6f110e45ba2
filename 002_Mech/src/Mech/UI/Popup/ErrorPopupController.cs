/*
 * Shows an error message with one close button. Callers set a plain string or a localized message
 * through one of the two `SetPopupValues` overloads before the popup is enabled. A non-empty
 * string takes precedence over the localized message. Closing destroys the popup and then runs the
 * optional callback.
 */
using System;
using Mech.Network;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;
using UnityEngine;
using Mech.UI.Views;

namespace Mech.UI.Popup
{
    public class ErrorPopupController : PopupController
    {
        private ToolboxScripts.UI.LocalizedMessage localizedMessage;
        private Action onConfirmCallback;
        /// <summary>
        /// The empty string marks that no plain text was given, which selects the localized message
        /// instead.
        /// </summary>
        private string message = string.Empty;

        public ErrorPopupController()
        {
        }

        protected override void OnEnabled()
        {
            // The localized overload leaves this field untouched. A string set earlier still wins,
            // and with neither set the localized message, possibly null, is used.
            if (message == string.Empty)
            {
                UIView.SetLabel(ErrorPopupViewElement.Message, localizedMessage);
            }
            else
            {
                UIView.SetLabel(ErrorPopupViewElement.Message, message);
            }

            UIView.SetButtonHandler(ErrorPopupViewElement.Close, a =>
                                    {                            	
                                        // The popup is destroyed first, so the callback runs after
                                        // it has closed and may open another popup.
                                        Destroy();

                                        if (onConfirmCallback != null)
                                        {
                                            onConfirmCallback();
                                        }
                                    });
                                    
        }

        public override string ViewFilePath
        {
            get
            {
                return "Popups/ErrorPopupView";
            }
        }
        
        public void SetPopupValues(string msg, Action onConfirmCallback)
        {
            this.message = msg;
            this.onConfirmCallback = onConfirmCallback;
        }
        
        public void SetPopupValues(ToolboxScripts.UI.LocalizedMessage localizedMessage, Action onConfirmCallback)
        {
            this.localizedMessage = localizedMessage;
            this.onConfirmCallback = onConfirmCallback;
        }
    }
}
