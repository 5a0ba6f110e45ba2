/*
 * One fired event: its trigger type, plus an optional argument that conditions may cast and read.
 */
using Mech.TutorialAssistance.Template;

namespace Mech.TutorialAssistance
{
	public class TriggerContext
	{
		public readonly TriggerType TriggerType;
		public readonly object Arg;

		public TriggerContext(TriggerType triggerType, object arg = null)
		{
			TriggerType = triggerType;
			Arg = arg;
		}
	}
}
