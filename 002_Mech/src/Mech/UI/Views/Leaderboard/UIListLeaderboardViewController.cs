/*
 * Keeps leaderboard rows in ascending Rank order through a custom sort rule.
 */
using UI.List;
using UI;

namespace Mech.UI.Views.Leaderboard
{
	public class UIListLeaderboardViewController : UIListController<LeaderboardMemberInfoController>
	{
		public UIListLeaderboardViewController()
		{
			SetSortRule(new LeaderbaordSortRule(), false);
		}

		private class LeaderbaordSortRule : SortRule<LeaderboardMemberInfoController>
		{
			protected override int CompareObjects( LeaderboardMemberInfoController x, LeaderboardMemberInfoController y )
			{
				// The result is negative when x ranks higher, so rank 1 sorts before rank 2 (1 - 2
				// = -1).
				return x.Rank - y.Rank;
			}
		}
	}
}
