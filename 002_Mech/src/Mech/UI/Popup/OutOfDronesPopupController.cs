/*
 * Tells the player that no drones are free and offers an instant finish of BuildingToFinish at its
 * InstantFinishCost. The drone label always shows zero out of the selected ship's total. Cancel
 * only closes the popup, while continue runs OnRequestSpeedup and then closes it.
 */
#region Using Statements

using System;

using UnityEngine;

using Mech.GameData;
using Mech.Model.Ship;
using Mech.UI.Localization;
using Mech.UI.UIScripts;
using Mech.UI.Views;
using Mech.Util;

using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;
using Toolbox.Util;

#endregion

namespace Mech.UI.Popup
{
	public class OutOfDronesPopupController : PopupController
	{
		#region Dependencies

		[Inject]
		private TaskManager taskManager;

		#endregion

		/// <summary>
		/// Both public fields are read in OnEnabled or on click, so they must be set before the
		/// popup is enabled.
		/// </summary>
		public Building BuildingToFinish;
		public Action OnRequestSpeedup;

		public override string ViewFilePath
		{
			get
			{
				return "Popups/OutOfDronesPopup";
			}
		}

		protected override void OnEnabled()
		{
			base.OnEnabled();

			UIView.SetLabel(OutOfDronesPopupElement.lbl_cost, BuildingToFinish.InstantFinishCost);
			UIView.SetLabel(OutOfDronesPopupElement.lbl_out_of_drones_count, string.Format("0/{0}", GameContainer.Player.SelectedShip.TotalDrones));

			UIView.SetButtonHandler(OutOfDronesPopupElement.btn_cancel, a => { Destroy(); });
			UIView.SetButtonHandler(OutOfDronesPopupElement.btn_continue, a => 
			{
				OnRequestSpeedup();
				Destroy();
			});
		}
	}
}
