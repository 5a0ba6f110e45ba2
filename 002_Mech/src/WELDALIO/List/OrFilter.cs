using System.Collections.Generic;

namespace WELDALIO.List{
	
	/// <summary>
	/// This class allows you to take separate filters and combining them into one way to filter ViewControllers.
	/// </summary>
	public class OrFilter<T> : UI.List.Filter<T>{
		
		private List<UI.List.Filter<T>> filters = new List<UI.List.Filter<T>>();
		
		/// <summary>
		/// Creates a new filter that matches when any of the given filters matches.
		/// </summary>
		public OrFilter(params UI.List.Filter<T>[] filters){
			// The filters are copied into this list, so later changes to the passed array have no
			// effect.
			foreach(UI.List.Filter<T> filter in filters){
				this.filters.Add(filter);
			}
		}
		
		/// <summary>
		/// Return true if the ViewController matches the desired filter.
		/// </summary>
		public bool MatchesFilter(T viewController){
			// Stops at the first match, so later filters are not called. With no filters, nothing
			// matches.
			foreach(UI.List.Filter<T> filter in filters){
				if(filter.MatchesFilter(viewController)){
					return true;
				}
			}
			return false;
		}
	}
}
