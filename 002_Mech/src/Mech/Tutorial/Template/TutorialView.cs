/*
 * Screens a tutorial step can be tied to; there is no None member, so MainMenu is value 0 and the
 * default.
 */
using System;

namespace Mech.Tutorial.Template
{
	[Serializable]
	public enum TutorialView
	{
		MainMenu,
		MainMenu_Ship,
		Shop,
		PvPBattle,
		PvPBattleMechSelection,
		Hangar,
		GalaxyMap,
		ShopConfirm,
		MainMenu_ResearchCenter,
		OpponentMatching,
		Shop_Parts
	}
}
