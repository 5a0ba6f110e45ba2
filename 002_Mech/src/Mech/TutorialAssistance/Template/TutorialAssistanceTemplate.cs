/*
 * Component on each loaded prefab that holds one key's assistance cases.
 */
using UnityEngine;

namespace Mech.TutorialAssistance.Template
{
	public class TutorialAssistanceTemplate : MonoBehaviour
	{
		public TutorialAssistanceKey identifier;
		public TutorialAssistanceCaseTemplate[] cases;
	}
}
