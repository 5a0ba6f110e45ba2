/*
 * Configures an inventory list of item view controllers for the hangar. It removes entries by item
 * id, orders them through a chain of comparison rules and restricts them with type filters. The
 * nested classes supply those pieces: an exact-type filter on the item's part template and four
 * comparers on rarity, level, part type and power requirement. The constructor applies the
 * descending variant of the sort chain, and both filter methods clear existing filters before
 * adding new ones.
 */
using System.Collections.Generic;
using Mech.Model.MechParts;
using Mech.StaticData;
using UI.List;

namespace Mech.UI.Views.Hangar
{
    public class UIListItemViewController : UIListController<InventoryItemViewDynamicController>
    {
        /// <summary>
        /// Starts with the descending chain, so no sort call is needed after construction.
        /// </summary>
        public UIListItemViewController()
        {
            EnableSortingByRarity(false);
        }

        /// <summary>
        /// Every view whose item UniqueId equals itemOid is removed; with no match, an empty array
        /// is passed.
        /// </summary>
        public void RemoveInventoryItem(long itemOid)
        {
            List<InventoryItemViewDynamicController> viewToRemove = GetItems(controller => controller.GetItem().UniqueId == itemOid);
            RemoveItems(viewToRemove.ToArray());
        }

        /// <summary>
        /// Builds the chain rarity, level, item type, power. When asc is false, the rarity, level
        /// and power rules are wrapped in RevertSortRule; the item type rule is never wrapped.
        /// </summary>
        public void EnableSortingByRarity(bool asc)
        {
            SortRule<InventoryItemViewDynamicController> sortRules = new RaritySortRule();
            if (!asc)
                sortRules = new RevertSortRule<InventoryItemViewDynamicController>(sortRules);

            SortRule<InventoryItemViewDynamicController> levelSortRule = new LevelSortRule();
            if (!asc)
                levelSortRule = new RevertSortRule<InventoryItemViewDynamicController>(levelSortRule);

            SortRule<InventoryItemViewDynamicController> itemTypeSortRule = new ItemTypeSortRule();
            SortRule<InventoryItemViewDynamicController> powerSortRule = new PowerSortRule();
            if (!asc)
                powerSortRule = new RevertSortRule<InventoryItemViewDynamicController>(powerSortRule);
            // The nesting builds the chain from the inside out: power is attached to item type,
            // that to level, and that to rarity.
            sortRules.AddRule(levelSortRule.AddRule(itemTypeSortRule.AddRule(powerSortRule)));

            SetSortRule(sortRules, true);
        }

        /// <summary>
        /// Clears filters first. Both arm slots share the arm template filter, and any slot value
        /// not listed leaves the list unfiltered.
        /// </summary>
        public void SetSlotFilter(MechPartsEquipSlot equipSlot)
        {
            ClearFilters(true);

            switch (equipSlot)
            {
                case MechPartsEquipSlot.LEGS:
                    AddFilters(new ItemTypeFilter<LegsMechPartTemplate>());
                    break;
                case MechPartsEquipSlot.LEFT_ARM:
                    AddFilters(new ItemTypeFilter<ArmMechPartTemplate>());
                    break;
                case MechPartsEquipSlot.RIGHT_ARM:
                    AddFilters(new ItemTypeFilter<ArmMechPartTemplate>());
                    break;
                case MechPartsEquipSlot.TORSO:
                    AddFilters(new ItemTypeFilter<TorsoMechPartTemplate>());
                    break;
                case MechPartsEquipSlot.PILOT:
                    AddFilters(new ItemTypeFilter<PilotTemplate>());
                    break;
            }
        }

        /// <summary>
        /// Keeps torso, arm and legs entries; an item passes when any of the three type filters
        /// matches.
        /// </summary>
        public void SetPartsOnlyFilter()
        {
            ClearFilters(true);
            AddFilters(new WELDALIO.List.OrFilter<InventoryItemViewDynamicController>(
                        new ItemTypeFilter<TorsoMechPartTemplate>(),
                        new ItemTypeFilter<ArmMechPartTemplate>(),
                        new ItemTypeFilter<LegsMechPartTemplate>()
                    ));
        }

        /// <summary>
        /// Compares the runtime type exactly, so a template whose type derives from T does not
        /// match.
        /// </summary>
        public class ItemTypeFilter<T> : Filter<InventoryItemViewDynamicController>
        {
            public bool MatchesFilter(InventoryItemViewDynamicController viewController)
            {
                return viewController.GetItem().MechPartTemplate.GetType() == typeof(T);
            }
        }

        public class RaritySortRule : SortRule<InventoryItemViewDynamicController>
        {
            protected override int CompareObjects(InventoryItemViewDynamicController x, InventoryItemViewDynamicController y)
            {
                return x.GetItem().MechPartTemplate.Rarity.CompareTo(y.GetItem().MechPartTemplate.Rarity);
            }
        }

        public class LevelSortRule : SortRule<InventoryItemViewDynamicController>
        {
            protected override int CompareObjects(InventoryItemViewDynamicController x, InventoryItemViewDynamicController y)
            {
                return x.GetItem().Level.CompareTo(y.GetItem().Level);
            }
        }

        public class ItemTypeSortRule : SortRule<InventoryItemViewDynamicController>
        {
            protected override int CompareObjects(InventoryItemViewDynamicController x, InventoryItemViewDynamicController y)
            {
                return x.GetItem().MechPartTemplate.MechPartType.CompareTo(y.GetItem().MechPartTemplate.MechPartType);
            }
        }

        /// <summary>
        /// Orders by ascending PowerReq. Entries whose template is null sort after all others, and
        /// two null templates compare equal. Example: comparing PowerReq 2 with 5 gives a negative
        /// result, so the 2 comes first.
        /// </summary>
        public class PowerSortRule : SortRule<InventoryItemViewDynamicController>
        {
            protected override int CompareObjects(InventoryItemViewDynamicController x, InventoryItemViewDynamicController y)
            {
                MechPartTemplate mechPartTemplateA = x.GetItem().MechPartTemplate;
                MechPartTemplate mechPartTemplateB = y.GetItem().MechPartTemplate;
                if (mechPartTemplateA != null && mechPartTemplateB != null)
                {
                    return mechPartTemplateA.PowerReq.CompareTo(mechPartTemplateB.PowerReq); // low power first
                }
                else
                {
                    if (mechPartTemplateA == null && mechPartTemplateB != null)
                        return 1;
                    if (mechPartTemplateA != null && mechPartTemplateB == null)
                        return -1;
                    return 0;
                }
            }
        }
    }
}
