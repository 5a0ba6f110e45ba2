/*
 * Serialized data for one assistance case: its id, its condition tree, and how often it may be
 * shown.
 */
using System;

namespace Mech.TutorialAssistance.Template
{
	[System.Serializable]
	public class TutorialAssistanceCaseTemplate
	{
		public enum RepeatableType
		{
			INFINITY,
			PERSIST,
			PER_SESSION,
		}

		public int UniqueId;
		public RootConditionsTemplate Conditions;
		public RepeatableType repeatableType;
		public int repeatableCount;
	}
}
