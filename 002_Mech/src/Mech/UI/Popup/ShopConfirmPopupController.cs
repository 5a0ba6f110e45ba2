/*
 * Shows a quantity picker for a shop purchase and reports the chosen count through a callback.
 * SetPopupValues stores the start count, upper limit, title, cost type and unit price, and it must
 * run before the popup is enabled, since OnEnabled draws from those fields. The plus, minus, min
 * and max buttons all go through UpdateCount, which clamps the count and redraws. Continue hands
 * the count to the callback and closes the popup, while Close only closes it.
 */
using System;
using Mech.UI.Localization;
using Mech.UI.Views;
using Toolbox.Network.Packets;
using Toolbox.UI.Popup;

namespace Mech.UI.Popup
{
    public class ShopConfirmPopupController : PopupController
    {
        public override string ViewFilePath
        {
            get { return "Popups/ShopConfirmPopup"; }
        }

        private int count;
        private int max;
        private ShopConfirmType type;
        private int costOfOne;
        private LocalizedString title;
        private Action<Int32> Callback;


        public void SetPopupValues(int count, int max, LocalizedString title, ShopConfirmType type = ShopConfirmType.NORMAL, int costOfOne = 0, Action<int> callback = null)
        {
            this.count = count;
            this.max = max;
            this.type = type;
            this.costOfOne = costOfOne;
            this.title = title;
            this.Callback = callback;
        }


        protected override void OnEnabled()
        {
            UIView.SetButtonHandler(ShopConfirmPopupViewElement.btn_close, (a) => Destroy() );
            UIView.SetButtonHandler(ShopConfirmPopupViewElement.btn_plus, (a) => UpdateCount(count + 1) );
            UIView.SetButtonHandler(ShopConfirmPopupViewElement.btn_minus, (a) => UpdateCount(count - 1) );
            UIView.SetButtonHandler(ShopConfirmPopupViewElement.btn_min, (a) => UpdateCount(1));
            UIView.SetButtonHandler(ShopConfirmPopupViewElement.btn_max, (a) => UpdateCount(max));
            UIView.SetButtonHandler(ShopConfirmPopupViewElement.btn_continue, (a) => OnContinueClicked());
            

            UpdateUI();
        }


        private void UpdateUI()
        {
            // Only the cost group that matches the type is shown; NORMAL shows neither group.
            UIView.ShowElement(ShopConfirmPopupViewElement.grp_diamond_cost, type == ShopConfirmType.DIAMONDS);
            UIView.ShowElement(ShopConfirmPopupViewElement.grp_credits_cost, type == ShopConfirmType.CREDITS);

            if (type == ShopConfirmType.DIAMONDS)
            {
                UIView.SetLabel(ShopConfirmPopupViewElement.lbl_diamond_cost, (count * costOfOne));
            }
            else if (type == ShopConfirmType.CREDITS)
            {
                // The credits total is count times unit price with digit grouping; for example, 4
                // × 1000 gives 4,000 where the group separator is a comma.
                UIView.SetLabel(ShopConfirmPopupViewElement.lbl_credits_cost, (count * costOfOne).ToString("#,##"));
            }

            UIView.SetLabel(ShopConfirmPopupViewElement.lbl_count, count);
            UIView.SetLabel(ShopConfirmPopupViewElement.lbl_title, title);

            UIView.SetButtonEnabled(ShopConfirmPopupViewElement.btn_continue, count > 0);

            // Minus is disabled at 1 and plus at max, matching the clamp in UpdateCount.
            UIView.SetButtonEnabled(ShopConfirmPopupViewElement.btn_minus, count > 1);
            UIView.SetButtonEnabled(ShopConfirmPopupViewElement.btn_plus, count < max);
        }


        private void UpdateCount(int newCount)
        {
            count = newCount;
            // Clamps first to at least 1 and then to at most max, so max wins when it is below 1.
            // With max 0 the count ends at 0 and Continue is disabled.
            if (count < 1)
            {
                count = 1;
            }
            if (count > max)
            {
                count = max;
            }

            UpdateUI();
        }


        private void OnContinueClicked()
        {
            if (Callback != null)
            {
                // The callback gets the clamped count before the popup is destroyed; with no
                // callback, Continue only closes the popup.
                Callback(count);
            }
            Destroy();
        }


        private int GetPremiumDiamondCost()
        {
            return GameData.GameContainer.ClientConfig.Get<Int32>(Config.ClientConfigKey.SHOP_PREMIUM_DIAMOND_COST);
        }
    }
}
