/*
 * Sends an OnClick message to this GameObject's UIButton when the Escape key is released.
 * This allows you to create back buttons that also respond to the back key.
 */

using UnityEngine;

namespace ToolboxScripts.UI
{
    [RequireComponent(typeof (UIButton))]
    public class UIBackButtonHelper : MonoBehaviour
    {
        private const string ON_CLICK_COMMAND = "OnClick";

        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // RequireReceiver logs an error when no component takes OnClick. Every object with
                // this component reacts to each Escape release.
                SendMessage(ON_CLICK_COMMAND, SendMessageOptions.RequireReceiver);
            }
        }
    }
}
