/*
 * Drives one day tile of a daily bonus grid. Each change to `Day` and each enable redraws the
 * tile; `CurrentDay` is a plain field that triggers no redraw. The tile is faded unless it is the
 * current day, crossed out for days up to and including the current one, and shows that day's
 * reward. The reward comes from the static daily reward table, keyed by day number.
 */
using UnityEngine;
using UI.View;
using Mech.GameData;
using Mech.StaticData;
using Mech.UI.Views;

namespace Mech.UI.Popup
{
	public class DailyBonusDayInfoController : SubViewController
	{
        /// <summary>
        /// Read only when a redraw happens. Set it before `Day`, because only the `Day` setter
        /// redraws.
        /// </summary>
        public int CurrentDay;
        /// <summary>
        /// Zero means no day has been assigned yet, and `UpdateUI` draws nothing while it stays
        /// zero.
        /// </summary>
        private int day = 0;
		public DailyBonusDayInfoController ()
		{

		}

        public int Day
        {
            get
            {
                return day;
            }
            set
            {
                day = value;
                UpdateUI();
            }
        }
		
		protected override void OnEnabled ()
		{
			base.OnEnabled ();
            UpdateUI();
		}

        private void UpdateUI()
        {
            // The view may not exist yet when `Day` is set before the controller is enabled.
            // `OnEnabled` redraws once the view is there.
            if (UIView == null || day == 0) { return; }

            UIView.GetComponent<UIPanel>(DailyBonusDayInfoViewElement.panel_whole).alpha = IsCurrentDay() ? 1f : 0.2f;

            // The cross uses `<=`, so it also covers the current day. With `CurrentDay` 3, days 1
            // to 3 are crossed and day 4 is not.
            UIView.ShowElement(DailyBonusDayInfoViewElement.sprite_cross, isPassedDay());
            
            UIView.SetLabel(DailyBonusDayInfoViewElement.lbl_day, day);
            UIView.SetLabelColorScheme(DailyBonusDayInfoViewElement.lbl_day, IsCurrentDay() ? "BUTTON_FONT" : "MAIN_FONT_BLUE");

            RewardType rewardType = GetRewardType();
            int count = GetRewardCount();
            if (rewardType == StaticData.RewardType.CREDITS)
            {
                UIView.SetSprite(DailyBonusDayInfoViewElement.sprite_icon, "credit_icon_large");
                // The "#,#" format groups thousands, so 1500 shows as "1,500". A count of 0
                // formats to an empty string.
                UIView.SetLabel(DailyBonusDayInfoViewElement.lbl_count, count.ToString("#,#"));
            }
            else
            {
                UIView.SetSprite(DailyBonusDayInfoViewElement.sprite_icon, "token_icon_white");
                // The bracket tags are inline colour markup around the X. A count of 3 reads "X 3"
                // with a coloured X.
                UIView.SetLabel(DailyBonusDayInfoViewElement.lbl_count, string.Format("[FF9B00]X[-] {0}", count));
            }
            UIView.SetSpriteColorScheme(DailyBonusDayInfoViewElement.sprite_icon, GetRewardColor(rewardType));

        }

        private bool isPassedDay()
        {
            return day <= GetCurrentDay();
        }

        private bool IsCurrentDay()
        {
            return day == GetCurrentDay();
        }

        private int GetCurrentDay()
        {
            return CurrentDay;
        }

        private int GetRewardCount()
        {
            // Days missing from the table give a count of 0. Together with the CREDITS fallback
            // below, such a day shows the credit icon with an empty count.
            if (Mech.GameData.GameContainer.StaticData.DailyRewardData.DailyRewardList.ContainsKey(day))
                return Mech.GameData.GameContainer.StaticData.DailyRewardData.DailyRewardList[day].RewardAmmount;
            return 0;
        }

        private RewardType GetRewardType()
        {
            if (Mech.GameData.GameContainer.StaticData.DailyRewardData.DailyRewardList.ContainsKey(day))
                return Mech.GameData.GameContainer.StaticData.DailyRewardData.DailyRewardList[day].RewardType;
            return RewardType.CREDITS;
        }

        /// <summary>
        /// Maps each token tier to a colour scheme name. CREDITS and any other type get "none".
        /// </summary>
        private string GetRewardColor(RewardType medal)
        {
            switch (medal)
            {
                case RewardType.SMALL_TOKENS:
                    return "MEDAL_BRONZE";
                case RewardType.LARGE_TOKENS:
                    return "MEDAL_SILVER";
                case RewardType.RARE_TOKENS:
                    return "MEDAL_RARE";
                case RewardType.ULTRA_RARE_TOKENS:
                    return "MEDAL_ULTRA_RARE";

            }
            return "none";
        }
	}
}
