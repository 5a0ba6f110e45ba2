using UnityEngine;
using System.Collections.Generic;
using UI.View;

namespace UI.List
{
	/// <summary>
	/// Defines rules on whether an item of type T should be included in a list.
	/// </summary>
	public interface Filter<T>
	{		
		/// <summary>
		/// Returns whether the given item matches this filter's criteria.
		/// </summary>
		/// <param name="viewController">
		/// The item of type specified by T to check.
		/// </param>
		/// <returns>
		/// True if the item matches the filter, false otherwise.
		/// </returns>
		bool MatchesFilter(T viewController);
	}
}
