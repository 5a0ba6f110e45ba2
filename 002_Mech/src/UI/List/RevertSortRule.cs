/*
 * Reverses another SortRule by negating its whole Compare result, including that rule's chained
 * post rule.
 */
using System.Collections.Generic;

namespace UI.List{
    public class RevertSortRule<T> : SortRule<T>{
		
        private SortRule<T> rule;

        public RevertSortRule(SortRule<T> rule){
            this.rule = rule;
        }

        protected override int CompareObjects(T x, T y){
            return -rule.Compare(x, y);
        }
    }
}
