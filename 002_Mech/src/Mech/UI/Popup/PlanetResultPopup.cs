/*
 * Reports the outcome of a planet fight. SetValues stores the planet, the outcome state, the
 * neutralized flag and the rank, and it must come before OnEnabled, which wires the buttons and
 * fills the view. Exactly one result group is shown for each state. The brag button posts the
 * planet's template to Facebook and is visible only for CONQUERED.
 */
using UnityEngine;

using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;

using Mech.Facebook;
using Mech.GameData;
using Mech.UI.UIScripts;
using Mech.UI.Views;
using Mech.Util;

using Planets = Assets.Scripts.Mech.Model.Galaxy;

namespace Mech.UI.Popup
{
	public class PlanetResultPopup : PopupController
	{
		#region Dependencies

		[Inject]
		FacebookService facebookService;

		#endregion

		Planets.Planet planet;
		bool neutralized;
		State state;
		int rank;

		public PlanetResultPopup()
		{
		}

		public void SetValues(Planets.Planet planet, bool neutralized, State state, int rank){
			this.planet = planet;
			this.neutralized = neutralized;
			this.state = state;
			this.rank = rank;
		}

		/// <summary>
		/// Outcome shown by the popup; each value has its own view group.
		/// </summary>
		public enum State
		{
			CONQUERED,
			DEFENDED,
			LOST,
			ATTACK_FAILED,
		}

		public override string ViewFilePath
		{
			get
			{
				return "Popups/PlanetResultPopup";
			}
		}

		protected override void OnEnabled()
		{
			base.OnEnabled();
			UIView.SetButtonHandler(PlanetResultPopupElement.btn_close, a => { Destroy(); });
			UIView.SetButtonHandler(PlanetResultPopupElement.btn_brag, a => {
				facebookService.WallPost_PlanetConquered(planet.Template);
			});
			UpdateUI();
		}

		private void UpdateUI()
		{
			UIView.ShowElement(PlanetResultPopupElement.grp_conquered, state == State.CONQUERED);
			UIView.ShowElement(PlanetResultPopupElement.grp_defended, state == State.DEFENDED);
			UIView.ShowElement(PlanetResultPopupElement.grp_lost, state == State.LOST);
			UIView.ShowElement(PlanetResultPopupElement.grp_attack_failed, state == State.ATTACK_FAILED);
			UIView.SetLabel(PlanetResultPopupElement.lbl_planet_name, planet.GetName());
			UIView.SetLabel(PlanetResultPopupElement.lbl_protection_period, ProtectionTimeInHours());
			UIView.ShowElement(PlanetResultPopupElement.grp_rank, rank != -1);//-1 means there is no rank
			UIView.SetLabel(PlanetResultPopupElement.lbl_rank, rank);
			UIView.ShowElement(PlanetResultPopupElement.btn_brag, state == State.CONQUERED);
		}

		/// <summary>
		/// Returns a protection period only for neutralized results. CONQUERED and LOST read the
		/// conquered-planet hours from client config, and DEFENDED and ATTACK_FAILED read the
		/// defended-planet hours. A result that was not neutralized shows 0.
		/// </summary>
		private int ProtectionTimeInHours()
		{
			if(neutralized)
			{
				switch(state)
				{
					case State.CONQUERED:
					case State.LOST:
						return GameContainer.ClientConfig.Get<int>(Config.ClientConfigKey.CONQUERED_PLANET_NEUTRALIZATION_TIME_HOURS);
					case State.DEFENDED:
					case State.ATTACK_FAILED:
						return GameContainer.ClientConfig.Get<int>(Config.ClientConfigKey.DEFENDED_PLANET_NEUTRALIZATION_TIME_HOURS);
				}
			}
			return 0;
		}


	}
}
