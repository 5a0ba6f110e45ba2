/*
 * Popups a tutorial step can refer to; None is value 0.
 */
using System;

namespace Mech.Tutorial.Template
{
	[Serializable]
	public enum TutorialPopupView
	{
		None,
		JoinedWar,
		PlanetView,
		ShipFacility,
		Technology,
		InformationPopup,
		PartReward
	}
}
