/*
 * Top of a case's condition tree, holding nested groups and single conditions that are all joined
 * by Op. GetTriggers merges every trigger type from both arrays into one set, so duplicates
 * collapse. CheckCondition evaluates the groups before the single conditions and returns at the
 * first result that decides the outcome.
 */
using System;
using System.Collections.Generic;

namespace Mech.TutorialAssistance.Template
{
	[System.Serializable]
	public class RootConditionsTemplate
	{
		public LogicalOperator Op;
		public ConditionsTemplate[] CondsHolders;
		public ConditionTemplate[] Conds;

		public HashSet<TriggerType> GetTriggers()
		{
			var triggers = new HashSet<TriggerType>();
			GetTriggers(triggers);
			return triggers;
		}

		void GetTriggers(HashSet<TriggerType> triggers)
		{
			foreach (var conditionsHolder in CondsHolders)
			{
				conditionsHolder.GetTriggers(triggers);
			}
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
		/// If both arrays are empty, AND returns true and OR returns false.
		/// </summary>
		bool CheckConditionsAnd(ConditionContext ctx)
		{
			foreach (var ch in CondsHolders)
			{
				if (!ch.CheckCondition(ctx))
				{
					return false;
				}
			}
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
			foreach (var ch in CondsHolders)
			{
				if (ch.CheckCondition(ctx))
				{
					return true;
				}
			}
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
