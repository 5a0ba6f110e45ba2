/*
 * Shows the guest login screen, whose play button runs JavaScript in the hosting web page to open
 * Kongregate's registration box.
 */
using Mech.GameData;
using Mech.Network;
using Toolbox.DependencyInjection;
using Mech.UI.Localization;
using Toolbox.Network;
using Toolbox.Unity;
using UnityEngine;

namespace Mech.UI.Views.Login
{
    public class GuestLoginUI2DController : ViewController
    {
        public override string ViewFilePath { get { return "Login/GuestLoginUI2D"; } }

        protected override void OnEnabled()
        {
            UIView.SetButtonHandler(GuestLoginUI2DElement.btn_play, (UIElement element) => { Application.ExternalEval("kongregate.services.showRegistrationBox();"); });
        }
    }
}
