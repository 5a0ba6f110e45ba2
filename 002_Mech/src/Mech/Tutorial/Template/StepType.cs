/*
 * How a tutorial step is treated on resume or continuation; Normal is value 0.
 */
using System;

namespace Mech.Tutorial.Template
{
	[Serializable]
	public enum StepType
	{
		Normal,
		SkipOnResume,
		SkipOnContinuation
	}
}
