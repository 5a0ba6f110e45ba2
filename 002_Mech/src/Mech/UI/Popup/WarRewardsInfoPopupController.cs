/*
 * Displays a fixed popup about war rewards; its only behavior is a close button that destroys it.
 */
using Mech.UI.Views;
using Toolbox.UI.Popup;

namespace Mech.UI.Popup
{
    public class WarRewardsInfoPopupController : PopupController
    {
        public override string ViewFilePath
        {
            get { return "Popups/WarRewardsInfoPopup"; }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            UIView.SetButtonHandler(WarRewardsInfoPopupElement.btn_close, (a) => Destroy());
        }
    }
}
