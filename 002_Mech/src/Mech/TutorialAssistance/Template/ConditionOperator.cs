/*
 * Comparison operators for assistance conditions: equal, not equal, less, less or equal, greater,
 * greater or equal.
 */
namespace Mech.TutorialAssistance.Template
{
	public enum ConditionOperator
	{
		EQ,
		N_EQ,
		L,
		L_EQ,
		G,
		G_EQ
	}
}
