/*
 * Shows a tutorial hint with a close button; SetInfoMessage must be called before the popup is
 * enabled, because the label is filled only in OnEnabled.
 */
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Views;
using Toolbox.Network.Packets;
using Toolbox.UI.Popup;
using UnityEngine;

namespace Mech.UI.Popup
{
    public class TutorialAssistancePopupController : PopupController
    {
        private string message;


        protected override void OnEnabled()
        {
            UIView.SetLabel(TutorialAssistancePopupViewElement.lbl_desc, message);

            UIView.SetButtonHandler(TutorialAssistancePopupViewElement.btn_close, (a) => Destroy());
        }

        public override string ViewFilePath
        {
            get { return "Popups/TutorialAssistancePopupView"; }
        }

        public void SetInfoMessage(string message)
        {
            this.message = message;
        }
    }
}
