/*
 * Localization groups a tutorial button's text can come from; None is value 0.
 */
using System;

namespace Mech.Tutorial.Template
{
	[Serializable]
	public enum ButtonLocalization
	{
		None,
		TutorialPopup,
		Interface,
		GoldCollectorIndex,
		GoldStorageIndex,
		GoldCollectorCollect,
		HangarItemSelected,
		ResearchCenterLvlBuild
	}
}
