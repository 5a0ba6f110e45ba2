/*
 * Stays up while the server connection is lost and closes itself once the connection returns.
 * While enabled it listens to the global event dispatcher and redraws on every tick. It switches
 * between an account-in-use message and a plain disconnected message, shows the reconnection block
 * state, and counts whole seconds since it appeared. Handlers are added in `OnEnabled` and removed
 * in `OnDisabled`, so the two must stay paired.
 */
using Mech.Network;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;
using UnityEngine;
using UI.View;
using Mech.UI.Views;


namespace Mech.UI.Popup
{
	public class DisconnectionPopupController : PopupController
	{
        [Inject]
        private GlobalEventDispatcher ged;                
        
        [Inject]
        private ServerConnectionService scs;

        /// <summary>
        /// Holds the time the popup was enabled. The timer counts from here.
        /// </summary>
        private float time;

		public DisconnectionPopupController ()
		{

		}

        public override string ViewFilePath
        {
            get
            {
                return "Popups/DisconnectionPopupView";
            }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            ged.OnConnectedToServer += OnConnectedToServer;
            ged.OnTick += OnTick;
            // This is reset on every enable, so a popup that is re-enabled restarts its count at
            // zero.
            time = Time.time;

            UpdateUI();
        }

        protected override void OnDisabled()
        {
            ged.OnConnectedToServer -= OnConnectedToServer;
            ged.OnTick -= OnTick;
        }

        private void OnTick()
        {
            UpdateUI();
        }

        private void OnConnectedToServer()
        {
            Destroy();
        }

        private void UpdateUI()
        {
            if (scs.AccountInUse)
            {
                DisplayAccountInUse();
            }
            else
            {
                DisplayDisconnectedMsg();
            }

            // These two groups are exclusive. A permanent block shows the first, a temporary block
            // shows the second, and neither shows when reconnection is not blocked.
            UIView.ShowElement(DisconnectionPopupViewElement.grp_auto_reconnection_blocked, (scs.ReconnectionBlocked && !scs.TempReconnectionBlock));
            UIView.ShowElement(DisconnectionPopupViewElement.grp_reconnecting_soon, (scs.ReconnectionBlocked && scs.TempReconnectionBlock));

            // Truncates to whole seconds, so 12.7 seconds shown displays 12.
            int t = (int)(Time.time - time);
            UIView.SetLabel(DisconnectionPopupViewElement.lbl_timer, t);
        }

        private void DisplayAccountInUse()
        {
            UIView.ShowElement(DisconnectionPopupViewElement.grp_disconnected, false);
            UIView.ShowElement(DisconnectionPopupViewElement.grp_acc_in_use, true);

            // Web player builds show browser-specific account-in-use text, and all other builds
            // show the mobile text.
            bool isWeb = Application.isWebPlayer;
            UIView.ShowElement(DisconnectionPopupViewElement.grp_acc_in_use_web_browser, isWeb);
            UIView.ShowElement(DisconnectionPopupViewElement.grp_acc_in_use_mobile, !isWeb);
        }

        private void DisplayDisconnectedMsg()
        {
            UIView.ShowElement(DisconnectionPopupViewElement.grp_acc_in_use, false);
            UIView.ShowElement(DisconnectionPopupViewElement.grp_disconnected, true);
        }
	}
}
