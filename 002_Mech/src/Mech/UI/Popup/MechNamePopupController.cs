/*
 * Lets the player rename a mech. Callers pass the current name and a callback through
 * `SetPopupValues`. On rename, the label text is matched against a pattern from client config. A
 * match passes the name to the callback and closes the popup; a mismatch shows an error and leaves
 * the popup open.
 */
using Mech.Config;
using Mech.GameData;
using Mech.UI.Views;
using System.Text.RegularExpressions;
using Toolbox;
using Toolbox.UI.Popup;
using UI.View;
using System;

namespace Mech.UI.Popup
{
	public class MechNamePopupController : PopupController
	{
        private string name;
        private Action<string> Callback;
        /// <summary>
        /// Built on the first enable and reused afterwards, so a config change is not picked up by
        /// a popup already shown once.
        /// </summary>
        private Regex nameRegex;

        private string error = string.Empty;
		
        public MechNamePopupController ()
		{
		}

        public override string ViewFilePath
        {
            get
            {
                return "Popups/MechNamePopup";
            }
        }

        public void SetPopupValues(string name, Action<string> callback)
        {
            this.name = name;
            this.Callback = callback;
        }

        protected override void OnEnabled()
        {
            if (nameRegex == null)
            {
                var regex = GameContainer.ClientConfig.Get<string>(ClientConfigKey.MECH_NAME);
                // Each doubled backslash in the configured pattern becomes a single one before the
                // `Regex` is built.
                nameRegex = new Regex(regex.Replace("\\\\", "\\"));
            }

            UIView.SetButtonHandler(MechNamePopupViewElement.btn_close, a =>
            {
                Destroy();
            });

            UIView.SetButtonHandler(MechNamePopupViewElement.btn_rename, a =>
            {
                OnRenameClicked();
            });

            UpdateUI();
        }

        private void UpdateUI()
        {
            UIView.SetLabel(MechNamePopupViewElement.lbl_error, error);
            UIView.SetLabel(MechNamePopupViewElement.lbl_mech_name, name);
        }

        private void OnRenameClicked()
        {
            // The name is read back from the label, which holds whatever the player has edited it
            // to.
            string renameName = UIView.GetLabel(MechNamePopupViewElement.lbl_mech_name);
            if (IsValid(renameName))
            {
                // The callback runs before `Destroy`. An exception in it leaves the popup open.
                Callback(renameName);
                Destroy();
            }
            else
            {
                // The error text stays set after a failed attempt and is redrawn on later calls to
                // `UpdateUI`.
                error = "Invalid Mech Name. Use letters, numbers and . -. Length between 3 and 10.";
                UpdateUI();
            }
        }

        private bool IsValid(string name)
        {
            // `IsMatch` finds a match anywhere in the text unless the configured pattern is
            // anchored.
            return nameRegex.IsMatch(name);
        }
	}
}
