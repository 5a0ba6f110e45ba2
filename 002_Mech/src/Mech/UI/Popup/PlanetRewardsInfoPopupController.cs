/*
 * Static information popup whose only behavior is a close button that destroys it.
 */
#region Using Statements


using UnityEngine;

using Mech.UI.Views;

using Toolbox.UI.Popup;

#endregion

namespace Mech.UI.Popup
{
	public class PlanetRewardsInfoPopupController : PopupController
	{
		public override string ViewFilePath
		{
			get
			{
				return "Popups/PlanetRewardsInfoPopup";
			}
		}

		protected override void OnEnabled()
		{
			base.OnEnabled();
			UIView.SetButtonHandler(PlanetRewardsInfoPopupElement.btn_close, a => { Destroy(); });
		}
	}
}
