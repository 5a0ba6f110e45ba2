/*
 * Conditions a tutorial can check: gold amount, ship level or platform. This enum is separate from
 * the TutorialAssistance ConditionType that has the same name.
 */
using System;

namespace Mech.Tutorial.Template
{
	[Serializable]
	public enum ConditionType
	{
		GoldAmmount,
		ShipLevel,
		Platforms
	}
}
