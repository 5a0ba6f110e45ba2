/*
 * How conditions combine: AND requires all of them, OR requires any one.
 */
namespace Mech.TutorialAssistance.Template
{
	public enum LogicalOperator
	{
		AND,
		OR
	}
}
