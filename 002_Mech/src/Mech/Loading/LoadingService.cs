/*
 * Shows a loading menu as a forced popup and runs a caller-supplied load step once that menu is
 * ready. The whole GUI is disabled first and is re-enabled when the menu reports it has loaded.
 * Only then is the load function called, and its status is handed to the menu. When the menu
 * controller is disabled, the caller's completion callback runs and the stored controller is
 * cleared, which is what IsLoadingMenuController reports.
 */
using System;
using Mech.UI.Popup;
using Mech.UI.Views.LoadingMenu;
using Toolbox.DependencyInjection;
using Toolbox.Util;
using Toolbox.Util.Resources;
using Mech.UI;
using Toolbox.UI;


namespace Mech.Loading
{
    public class LoadingService
    {
        [Inject]
        private ViewControllerFactory viewControllerFactory;
        [Inject]
        private MechGuiService mechGuiService;
        [Inject]
        private MechPopupService popupService;

        /// <summary>
        /// Non-null from DisplayLoading until the controller's OnControllerDisabled handler sets it
        /// back to null.
        /// </summary>
        private LoadingMenu2DUIController loadingMenuController;

        public void DisplayLoading(Func<LoadingStatus> loadFunction, Action onSceneLoaded)
        {
            mechGuiService.SetWholeGuiEnabled(false);

            loadingMenuController = viewControllerFactory.CreateViewController<LoadingMenu2DUIController>();
            // Both handlers are attached before ForceShowPopup, so an event raised while the popup
            // is being shown is not missed.
            loadingMenuController.OnMenuLoaded += (() =>
                {
                    mechGuiService.SetWholeGuiEnabled(true);
                    loadingMenuController.LoadingStatus = loadFunction();
                });
            loadingMenuController.OnControllerDisabled += ((controller) =>
                {
                    // onSceneLoaded may be null; the stored controller is cleared either way.
                    if (onSceneLoaded != null)
                    {
                        onSceneLoaded();
                    }
                    loadingMenuController = null;
                });

            popupService.ForceShowPopup(loadingMenuController, true);
        }

        public bool IsLoadingMenuController()
        {
            return loadingMenuController != null;
        }
    }
}
