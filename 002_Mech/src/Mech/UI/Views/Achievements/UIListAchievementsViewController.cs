/*
 * Holds the list of achievement entries and switches it between achievements the player has
 * completed and those not yet completed. Unlocked entries are ordered first, then entries are
 * ordered by achievement id. The sort rule is set once in the constructor. Each Show method swaps
 * in one of two prebuilt filters. Both the filter and the sort rule read the player's completed
 * achievement ids from GameContainer each time they run.
 */
using Mech.GameData;
using Mech.UI.Views.DynamicViews;
using UI.List;

namespace Mech.UI.Views.Achievements
{
    public class UIListAchievementsViewController : UIListController<AchievementViewDynamicController>
    {
        /// <summary>
        /// Both state filters are built once and reused; the two Show methods only swap which one
        /// is active.
        /// </summary>
        private readonly AchievementStateFilter completedFilter = new AchievementStateFilter(true);
        private readonly AchievementStateFilter availableFilter = new AchievementStateFilter(false);

        public UIListAchievementsViewController()
        {
            SetSortRule(new AchievementSortRule());
        }

        public void ShowCompletedAchievements()
        {
            // Clearing first keeps only one state filter active at a time.
            ClearFilters();
            AddFilters(completedFilter);
        }

        public void ShowAvailableAchievements()
        {
            ClearFilters();
            AddFilters(availableFilter);
        }

        private class AchievementStateFilter : Filter<AchievementViewDynamicController>
        {
            private readonly bool isCompleted;

            public AchievementStateFilter(bool isCompleted)
            {
                this.isCompleted = isCompleted;
            }

            public bool MatchesFilter(AchievementViewDynamicController viewController)
            {
                // Matches when the entry's completion status equals the flag, so with isCompleted
                // false an achievement whose id is absent from the completed set passes.
                return GameContainer.Player.PlayerAchievements.CompletedAchievementIds.Contains(viewController.AchievementTemplate.AchievementId) == isCompleted;
            }
        }

        private class AchievementSortRule : SortRule<AchievementViewDynamicController>
        {
            protected override int CompareObjects(AchievementViewDynamicController x, AchievementViewDynamicController y)
            {
                // Locked means a nonzero prerequisite achievement the player has not completed, or
                // a nonzero required ship level above the player's highest ship level; zero in
                // either field means no requirement of that kind.
                bool xLocked = (x.AchievementTemplate.RequiredCompletedAchievementId != 0 && !(GameContainer.Player.PlayerAchievements.CompletedAchievementIds.Contains(x.AchievementTemplate.RequiredCompletedAchievementId))) ||
                               (x.AchievementTemplate.RequiredShipLevel != 0 && GameContainer.Player.GetMaxShipLevel() < x.AchievementTemplate.RequiredShipLevel);

                bool yLocked = (y.AchievementTemplate.RequiredCompletedAchievementId != 0 && !(GameContainer.Player.PlayerAchievements.CompletedAchievementIds.Contains(y.AchievementTemplate.RequiredCompletedAchievementId))) ||
                               (y.AchievementTemplate.RequiredShipLevel != 0 && GameContainer.Player.GetMaxShipLevel() < y.AchievementTemplate.RequiredShipLevel);

                // Unlocked entries sort ahead of locked ones.
                if (!xLocked && yLocked)
                {
                    return -1;
                }
                if (!yLocked && xLocked)
                {
                    return 1;
                }

                // Entries with the same locked state fall back to ascending achievement id, e.g.
                // ids 7 and 3 give 4, so id 3 comes first.
                return x.AchievementTemplate.AchievementId - y.AchievementTemplate.AchievementId;
            }
        }
    }
}
