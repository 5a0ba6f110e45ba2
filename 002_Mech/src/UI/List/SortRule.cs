using System.Collections.Generic;

namespace UI.List{
	
	/// <summary>
	/// A sort rule that can used to sort a generic list.
	/// </summary>
    public abstract class SortRule<T> : IComparer<T>{
		
        private SortRule<T> postRule;

        public int Compare(T x, T y){
            // The post rule is consulted only on a tie, so chained rules act as tie-breakers in
            // order.
            int compared = CompareObjects(x, y);
            if(postRule != null && compared == 0){
                compared = postRule.Compare(x, y);
            }
            return compared;
        }

        /// <summary>
        /// Abstract method that returns the compair object.
        /// </summary>
        protected abstract int CompareObjects(T x, T y);

        /// <summary>
        /// Allows you to set another SortRole to use when the main sort role
        /// finds the two object are matches.
        /// </summary>
        /// <param name="postRule">Post rule.</param>
        public SortRule<T> AddRule(SortRule<T> postRule){
            // Replaces any earlier post rule and returns the new one, so a.AddRule(b).AddRule(c)
            // sorts by a, then b, then c.
            return this.postRule = postRule;
        }
    }
}
