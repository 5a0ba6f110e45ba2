/*
 * Extra actions a tutorial step may run; None is value 0.
 */
using System;

namespace Mech.Tutorial.Template
{
	[Serializable]
	public enum SpecialAction
	{
		None,
		NpcFight,
		GoToMainMenu,
		SetTimescale,
		GoFurtherBySteps,
		SilentlyJoinGw,
		HideShopPanels,
		CloseActivePopup
	}
}
