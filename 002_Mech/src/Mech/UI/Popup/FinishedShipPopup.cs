/*
 * Shows the diamond reward earned for a finished ship with a close button. `DiamondReward` must be
 * set before the popup is enabled, since it is read only once, in `OnEnabled`.
 */
using Mech.Network;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;
using UnityEngine;
using Mech.UI.Views;

namespace Mech.UI.Popup
{
    public class FinishedShipPopup : PopupController
    {
        [Inject]
        private GlobalEventDispatcher globalEventDispatcher;

        /// <summary>
        /// Left unset, the label shows 0.
        /// </summary>
        public int DiamondReward = 0;

        public FinishedShipPopup()
        {
        }

        public override string ViewFilePath
        {
            get
            {
                return "Popups/FinishedShipPopup";
            }
        }

        protected override void OnEnabled()
		{
            base.OnEnabled();
        
        	UIView.SetLabel(FinishedShipPopupElement.lbl_reward, DiamondReward);
        
			UIView.SetButtonHandler(FinishedShipPopupElement.btn_close_popup, a =>
			                        {
			                            Destroy();
			                        });
		 }
    }
}
