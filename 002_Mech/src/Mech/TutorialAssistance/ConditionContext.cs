/*
 * Read-only bundle given to tutorial assistance conditions: the trigger context, a random source
 * and the GUI service, all set in the constructor.
 */
using System;
using Toolbox.UI;

namespace Mech.TutorialAssistance
{
	public class ConditionContext
	{
		public readonly TriggerContext Trigger;
		public readonly Random Random;
		public readonly MechGuiService GuiService;

		public ConditionContext(TriggerContext trigger, Random random, MechGuiService guiService)
		{
			Trigger = trigger;
			Random = random;
			GuiService = guiService;
		}
	}
}
