/*
 * A group of conditions joined by one AND or OR operator. Checks stop at the first result that
 * decides the outcome, and the group's triggers are added to a set the caller supplies.
 */
using System;
using System.Collections.Generic;

namespace Mech.TutorialAssistance.Template
{
	[System.Serializable]
	public class ConditionsTemplate
	{
		public LogicalOperator Op;
		public ConditionTemplate[] Conds;

		public void GetTriggers(HashSet<TriggerType> triggers)
		{
			foreach (var condition in Conds)
			{
				triggers.Add(condition.GetTrigger());
			}
		}
		
		public bool CheckCondition(ConditionContext ctx)
		{
			switch (Op)
			{
				case LogicalOperator.AND:
					return CheckConditionsAnd(ctx);
				case LogicalOperator.OR:
					return CheckConditionsOr(ctx);
				default:
					throw new ArgumentOutOfRangeException(Op.ToString());
			}
		}

		/// <summary>
		/// An empty Conds array yields true here and false in CheckConditionsOr.
		/// </summary>
		bool CheckConditionsAnd(ConditionContext ctx)
		{
			foreach (var c in Conds)
			{
				if (!c.CheckCondition(ctx))
				{
					return false;
				}
			}
			return true;
		}

		bool CheckConditionsOr(ConditionContext ctx)
		{
			foreach (var c in Conds)
			{
				if (c.CheckCondition(ctx))
				{
					return true;
				}
			}
			return false;
		}
	}
}
