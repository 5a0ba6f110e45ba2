/*
 * Actions a tutorial button can take: go to the next step, do so with a Facebook connect, or exit.
 */
using System;

namespace Mech.Tutorial.Template
{
	[Serializable]
	public enum ButtonAction
	{
		GoToNextStep,
		GoToNextStepWithFbConnect,
		Exit
	}
}
