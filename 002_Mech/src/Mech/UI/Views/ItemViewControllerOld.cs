/*
 * Fills a UIView with one mech part's name, level, rarity stars, power requirement and,
 * optionally, a list of its positive stats, and switches between normal and selected backgrounds.
 * Setting Selected, ExtendedPanelVisible or the item data redraws at once. Every redraw returns
 * early while UIView is null, which it stays when the StatsFactory constructor is used. The shown
 * level comes from overridenLvl unless that holds -1, in which case the item's own level is used.
 */
using System.Collections.Generic;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.Stats;
using Mech.Stats.Container;
using Mech.Util;
using UI.View;

namespace Mech.UI.Views
{
    public class ItemViewControllerOld
    {
        private bool selected;
        private bool extendedPanelVisible;
        public UIView UIView;
        private MechPart item;
        private readonly StatsFactory statsFactory;
        /// <summary>
        /// -1 means no override. Only the two-argument SetItemData changes this, and the
        /// one-argument overload keeps whatever value was set before.
        /// </summary>
        public int overridenLvl = -1;

        public ItemViewControllerOld(StatsFactory statsFactory)
        {
            this.statsFactory = statsFactory;
        }

        public ItemViewControllerOld(UIView uiView)
        {
            UIView = uiView;
        }

        public bool Selected
        {
            set
            {
                selected = value;
                UpdateSelectedGUI();
            }
            get { return selected; }
        }

        public bool ExtendedPanelVisible
        {
            set
            {
                extendedPanelVisible = value;
                UpdateUI();
            }
            get { return extendedPanelVisible; }
        }

        //PARTS
        public MechPart GetItem()
        {
            return item;
        } 

        public void SetItemData(MechPart item)
        {
            this.item = item;
            UpdateUI();
        }

        public void SetItemData(MechPart item,int lvl)
        {
            this.item = item;
            overridenLvl = lvl;
            UpdateUI();
        }

        public void UpdateUI()
        {
            if (UIView == null)
            {
                return;
            }
            if (item != null)
            {
               
                UIView.SetLabel(ItemViewElement.Name, EnumUtil.ToLocalizedString(item.MechPartTemplate.LocalizedName));
                UIView.SetValue(ItemViewElement.Level, GetItemLvl());
                // The star count is Rarity cast to int plus one, so rarity 0 gives "*" and rarity
                // 2 gives "***".
                UIView.SetLabel(ItemViewElement.Rank, new string('*', (int)item.MechPartTemplate.Rarity+1));

                // Only a MechPartTemplate carries PowerReq, so any other template shows "---".
                if (item.MechPartTemplate is MechPartTemplate)
                {
                    UIView.SetLabel(ItemViewElement.Power, ((MechPartTemplate)item.MechPartTemplate).PowerReq.ToString());
                }
                else
                {
                    UIView.SetLabel(ItemViewElement.Power, "---");
                }
                // The panel's visibility is applied on every draw, but the stat text, and the
                // ItemStats behind it, is built only while the panel is visible.
                UIView.ShowElement(ItemViewElement.ExtendedInfoPanel, extendedPanelVisible);
                if (extendedPanelVisible)
                {
                    UIView.SetLabel(ItemViewElement.ExtendedInfoLbl, GetStatsLabel());
                }
                // Backgrounds are refreshed only on this path. With no item, the backgrounds and
                // the panel visibility keep their last state.
                UpdateSelectedGUI();
                
            }
            else
            {
                UIView.SetLabel(ItemViewElement.Name, "---");
                // Level is written here as text, while the filled path passes a number through
                // SetValue.
                UIView.SetLabel(ItemViewElement.Level, "---");
                UIView.SetLabel(ItemViewElement.Rank, "---");
                UIView.SetLabel(ItemViewElement.Power, "---");
                UIView.SetLabel(ItemViewElement.ExtendedInfoLbl, string.Empty);
            }
        }

        private void UpdateSelectedGUI()
        {
            if (UIView == null)
            {
                return;
            }
            UIView.ShowElement(ItemViewElement.BackgroundNormal, !selected);
            UIView.ShowElement(ItemViewElement.BackgroundSelected, selected);
        }

        private string GetStatsLabel()
        {
            var statsLabels = GetStatLabels();
            // Gives an empty string when no stat is positive.
            return string.Join("\n", statsLabels);
        }

        /// <summary>
        /// Builds a fresh ItemStats for the current item on each call. Only positive totals get a
        /// line, always in the order ATK, HP, SPEED, CRIT. For example, attack 120, HP 0, speed 15
        /// and crit 0.5 give "ATK: 120", "SPEED: 15" and "CRIT: 0.50".
        /// </summary>
        private string[] GetStatLabels()
        {
            var statsLabels = new List<string>();
            var stats = new ItemStats(item);
            int statsValue;
            int totalHp;
            int speedValue;
            float critValue;

            statsValue = stats.TotalAttack;
            totalHp = stats.TotalHp;
            speedValue = stats.TotalSpeed;
            critValue = stats.TotalCritChance;

            
            if (statsValue > 0)
            {
                statsLabels.Add("ATK: " + statsValue);
            }
            if (totalHp > 0)
            {
                statsLabels.Add("HP: " + totalHp);
            }
            if (speedValue > 0)
            {
                statsLabels.Add("SPEED: " + speedValue);
            }
            if (critValue > 0)
            {
                statsLabels.Add("CRIT: " + critValue.ToString("0.00"));
            }
            
            return statsLabels.ToArray();
        }


        private int GetItemLvl()
        {
            // With overridenLvl 7 the view shows 7, whatever item.Level is.
            return overridenLvl == -1 ? item.Level : overridenLvl;
        }
    }
}
