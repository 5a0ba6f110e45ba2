/*
 * Shows up to five rewards, each as an icon with a color scheme and a formatted amount, in fixed
 * slots built once by the static constructor. SetData replaces the list and redraws, and enabling
 * the view redraws too. Slot i shows rewardData[i-1]; slots past the end of the list are hidden,
 * and entries after the fifth are not shown.
 */
using System.Collections.Generic;
using Mech.Battle;
using Mech.StaticData;
using UI.View;
using UnityEngine;

namespace Mech.UI.Views.Misc {
    public class RewardData {
        public RewardType type;
        public int amount;
    }

    public class RewardsSubViewController : SubViewController {
        private List<RewardData> rewardData = new List<RewardData>();

        public void SetData(List<RewardData> data) {
            rewardData = data;
            UpdateUI();
        }

        protected override void OnEnabled() {
            base.OnEnabled();
            UpdateUI();
        }

        public void UpdateUI() {
            if (UIView != null) {
                // Slots are numbered from 1 to RewardSlotsInfo.Count, which is 5, so three rewards
                // fill slots 1 to 3 and slots 4 and 5 are hidden.
                for (int i = 1; i <= RewardSlotsInfo.Count; ++i) {
                    if (rewardData.Count >= i) {
                        RewardData data = rewardData[i - 1];
                        UpdateSlot(i, data.type.GetIcon(), data.amount, data.type.GetIconColor());
                    } else {
                        UIView.ShowElement(RewardSlotsInfo[i].grp, false);
                    }
                }
            }
        }

        /// <summary>
        /// iconColor is "none" when not given.
        /// </summary>
        private void UpdateSlot(int index, string sprite, int count, string iconColor = "none") {
            if (RewardSlotsInfo.ContainsKey(index)) {
                RewardSlot slot = RewardSlotsInfo[index];
                UIView.ShowElement(slot.grp, true);
                UIView.SetSprite(slot.icon, sprite);
                UIView.SetSpriteColorScheme(slot.icon, iconColor);
                // "#,##" adds group separators, so 12345 becomes "12,345" with the current
                // culture's separator; a count of 0 formats as an empty string.
                UIView.SetLabel(slot.count, count.ToString("#,##"));
            }
        }

        /// <summary>
        /// The element ids for one slot: its group, its icon sprite and its count label.
        /// </summary>
        private class RewardSlot {
            public RewardsElement grp;
            public RewardsElement icon;
            public RewardsElement count;
        }

        /// <summary>
        /// Filled once by the static constructor with slots 1 to 5; slot 1 has no group element
        /// set, unlike slots 2 to 5.
        /// </summary>
        private static Dictionary<int, RewardSlot> RewardSlotsInfo;
        static RewardsSubViewController() {
            Dictionary<int, RewardSlot> dict = new Dictionary<int, RewardSlot>();
            dict.Add(1, new RewardSlot { icon = RewardsElement.sprite_reward_1, count = RewardsElement.lbl_reward_1 });
            dict.Add(2, new RewardSlot { grp = RewardsElement.grp_reward_2, icon = RewardsElement.sprite_reward_2, count = RewardsElement.lbl_reward_2 });
            dict.Add(3, new RewardSlot { grp = RewardsElement.grp_reward_3, icon = RewardsElement.sprite_reward_3, count = RewardsElement.lbl_reward_3 });
            dict.Add(4, new RewardSlot { grp = RewardsElement.grp_reward_4, icon = RewardsElement.sprite_reward_4, count = RewardsElement.lbl_reward_4 });
            dict.Add(5, new RewardSlot { grp = RewardsElement.grp_reward_5, icon = RewardsElement.sprite_reward_5, count = RewardsElement.lbl_reward_5 });

            RewardSlotsInfo = dict;
        }
    }
}
