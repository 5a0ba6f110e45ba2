/*
 * For the web player, after the base class has disconnected and logged, shows a localized update
 * error popup whose callback quits the application.
 */
using Toolbox.DependencyInjection;
using Toolbox.UI;
using ToolboxScripts.UI;
using Mech.UI.Localization;
using Mech.UI.Popup;

namespace Mech.GameState.UpdateHandlers
{
    public class WebClientUpdateService : ForceClientUpdateService
    {
	    [Inject]
	    private MechPopupService popupService;

		public WebClientUpdateService() {}

		protected override void OnForceClientUpdate() {
					// The application quits only from the popup's callback, not straight away.
					popupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.LBL_UPDATE_WEBPLAYERINFO),()=> UnityEngine.Application.Quit() );

		}
	}
}
