/*
 * Shows the daily-bonus days 2 to 7, each drawn by its own injected DailyBonusDayInfoController
 * that is registered as a sub-view over its group. InitializeController registers the six
 * controllers and fixes each one's Day, and SetValues then gives all six the same current day. The
 * collect button closes the popup and raises the mailbox daily-rewards request on the global event
 * dispatcher.
 */
using Mech.UI.Views;
using Toolbox.DependencyInjection;
using Toolbox.UI.Popup;

namespace Mech.UI.Popup
{
	public class DailyRewardsPopupController : PopupController
    {
        [Inject]
        private GlobalEventDispatcher ged;

		[Inject]
		private DailyBonusDayInfoController day2Controller;

		[Inject]
		private DailyBonusDayInfoController day3Controller;

		[Inject]
		private DailyBonusDayInfoController day4Controller;

		[Inject]
		private DailyBonusDayInfoController day5Controller;

		[Inject]
		private DailyBonusDayInfoController day6Controller;

		[Inject]
		private DailyBonusDayInfoController day7Controller;

        public override string ViewFilePath
        {
            get
            {
                return "Popups/DailyRewardsPopup";
            }
        }

		protected override void InitializeController()
		{
			base.InitializeController();

			RegisterSubViewController(day2Controller, DailyRewardsPopupElement.grp_day_2);
			RegisterSubViewController(day3Controller, DailyRewardsPopupElement.grp_day_3);
			RegisterSubViewController(day4Controller, DailyRewardsPopupElement.grp_day_4);
			RegisterSubViewController(day5Controller, DailyRewardsPopupElement.grp_day_5);
			RegisterSubViewController(day6Controller, DailyRewardsPopupElement.grp_day_6);
			RegisterSubViewController(day7Controller, DailyRewardsPopupElement.grp_day_7);

			// Day is fixed here once per controller, while CurrentDay arrives later through
			// SetValues. For example, with a current day of 4, only the day-4 controller has Day
			// equal to CurrentDay.
			day2Controller.Day = 2;
			day3Controller.Day = 3;
			day4Controller.Day = 4;
			day5Controller.Day = 5;
			day6Controller.Day = 6;
			day7Controller.Day = 7;
		}

        protected override void OnEnabled()
        {
            base.OnEnabled();

            UIView.SetButtonHandler(DailyRewardsPopupElement.btn_close, a =>
              {
				Destroy();
              })
                  .SetButtonHandler(DailyRewardsPopupElement.btn_collect, a =>
                  {
					// The request event is raised after Destroy has been called on this popup.
					Destroy();
                      ged.MailboxDailyRewardsRequested();
                  });
        }

		internal void SetValues(int curentDay)
		{
			// All six controllers receive the same value and differ only in their fixed Day.
			day2Controller.CurrentDay = curentDay;
			day3Controller.CurrentDay = curentDay;
			day4Controller.CurrentDay = curentDay;
			day5Controller.CurrentDay = curentDay;
			day6Controller.CurrentDay = curentDay;
			day7Controller.CurrentDay = curentDay;
		}
    }
}
