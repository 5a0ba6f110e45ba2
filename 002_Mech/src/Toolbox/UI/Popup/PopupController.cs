/*
 * Popup view controllers render through the popup camera path and defer forced display and queue
 * state to the injected PopupService.
 */
using Toolbox.DependencyInjection;

namespace Toolbox.UI.Popup
{
    public abstract class PopupController : global::UI.View.DynamicViewController
    {
         
        public const string POPUP_UI_CAMERA_LOCATION = "/UI Root/PopupCamera";

        [Inject] private PopupService popupService;

        protected override string UICameraLocation
        {
            get { return POPUP_UI_CAMERA_LOCATION; }
        }

        public void ForceDisplayNow(bool cancelCurrentDisplayedPopup = false)
        {
            popupService.ForceShowPopup(this, cancelCurrentDisplayedPopup);
        }
       

        public bool IsPopupQueued
        {
            // True whenever this is not the active popup, even if it was never queued.
            get { return popupService.ActivePopup != this; }
        }
    }
}
