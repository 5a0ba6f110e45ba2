/*
 * A bulletin list that keeps its entries ordered by the author's rank, using RankSortRule set in
 * the constructor.
 */
using UI.List;

namespace Mech.UI.Views.GalacticWar.Bulletin
{
	public class UIListBulletinMsgsController : UIListController<BulletinMsgDynamicController>
	{
		public UIListBulletinMsgsController()
		{
			this.SetSortRule(new RankSortRule(), true);
		}

		public class RankSortRule : SortRule<BulletinMsgDynamicController>
		{
			protected override int CompareObjects(BulletinMsgDynamicController x, BulletinMsgDynamicController y)
			{
				// Compares playerRank in its natural order, so rank 1 comes before rank 2.
				return x.data.playerRank.CompareTo(y.data.playerRank);
			}
		}
	}
}
