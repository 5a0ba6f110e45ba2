/*
 * Runtime wrapper that pairs a case template with its parent template and a show count. The count
 * starts from the value passed in, which is the saved count for persisted cases. IncRepeatedCount
 * increments it and returns the new total.
 */
using System.Collections.Generic;
using Mech.TutorialAssistance.Template;

namespace Mech.TutorialAssistance
{
	public class TutorialAssistanceCase
	{
		public readonly TutorialAssistanceCaseTemplate Template;
		public readonly TutorialAssistanceTemplate ParentTemplate;

		int repeatedCount;

		public TutorialAssistanceCase(TutorialAssistanceTemplate parentTemplate, TutorialAssistanceCaseTemplate template, int repeatedCount)
		{
			ParentTemplate = parentTemplate;
			Template = template;
			this.repeatedCount = repeatedCount;
		}

		public HashSet<TriggerType> GetTriggers()
		{
			return Template.Conditions.GetTriggers();
		}

		public bool CheckCondition(ConditionContext ctx)
		{
			return Template.Conditions.CheckCondition(ctx);
		}

		public int IncRepeatedCount()
		{
			return repeatedCount += 1;
		}
	}
}
