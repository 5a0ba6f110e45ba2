/*
 * Runs the parts shop, where tokens or diamonds are spent on gacha pulls that add mech parts to
 * the player's inventory. Each of five buttons maps to a GachaType. CallGacha either sends the
 * player to buy diamonds or opens a confirm popup whose count is capped by both owned tokens and
 * free inventory slots; confirming a nonzero count sends CM_REQUEST_GACHA. UpdateUI shows token
 * counts and inventory space and enables each button; it runs on enable, on player changes and
 * after a successful pull. The success packet shows the rewards, logs them and announces the added
 * parts through the dispatcher.
 */
using Mech.Analytics;
using Mech.Config;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.SocialPlatforms.Facebook.OpenGraph;
using Mech.StaticData;
using Mech.UI.Popup;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using UI.View;

namespace Mech.UI.Views.MainMenu.Shop
{
    public class PartsShopPanelUI2DController : ViewController
    {
        [Inject]
        private MechAnalyticsService mechAnalyticsService;
        [Inject]
        private Facebook.FacebookService facebookService;
        [Inject]
        private Connection Connection;
        [Inject] private GlobalEventDispatcher Dispatcher;
        [Inject] private MechPopupService popupService;

        /// <summary>
        /// Remembered from the last opened popup and used to label rewards in analytics when the
        /// success packet arrives.
        /// </summary>
        private GachaType selectedGachaType;
        /// <summary>
        /// Kept between popups so the confirm dialog opens with the last chosen count, clamped
        /// before display.
        /// </summary>
        private int selectedTokens = 1;

        public override string ViewFilePath
        {
            get { return "Shop/PartsShopPanelUI2D"; }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            UIView.SetButtonHandler(PartsShopPanelUI2DElement.btn_hide, element => mechGame.DisablePanel<PartsShopPanelUI2DController>());

            UIView.SetButtonHandler(PartsShopPanelUI2DElement.btn_bronze, a => CallGacha(GachaType.SMALL_TOKEN_GACHA));
            UIView.SetButtonHandler(PartsShopPanelUI2DElement.btn_silver, a => CallGacha(GachaType.LARGE_TOKEN_GACHA));
            UIView.SetButtonHandler(PartsShopPanelUI2DElement.btn_rare, a => CallGacha(GachaType.RARE_GACHA));
            UIView.SetButtonHandler(PartsShopPanelUI2DElement.btn_ultra_rare, a => CallGacha(GachaType.ULTRA_GACHA));
            UIView.SetButtonHandler(PartsShopPanelUI2DElement.btn_rare_diamond, a => CallGacha(GachaType.PREMIUM_GACHA));

            Dispatcher.OnPlayerChanged += UpdateUI;

            UpdateUI();
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();

            Dispatcher.OnPlayerChanged -= UpdateUI;
        }

        private void CallGacha(GachaType gachaType)
        {
            bool isDiamond = gachaType == GachaType.PREMIUM_GACHA;
            // Only the premium type needs diamonds; if the balance is below one pull's configured
            // cost, the diamond purchase popup opens instead.
            if (isDiamond && GameContainer.Player.Diamonds < GetPremiumDiamondCost())
            {
                popupService.DisplayDiamondPurchasePopup(DiamondPurchaseInitiator.STORE_ULTRA_RARE_PACK);
            }
            else
            {
                DisplayPurchasePackPopup(gachaType);
            }
        }

        private void DisplayPurchasePackPopup(GachaType gachaType)
        {
            selectedGachaType = gachaType;
            int availableTokenForType = 0;
            switch (gachaType)
            {
                case GachaType.SMALL_TOKEN_GACHA:
                    availableTokenForType = GameContainer.Player.SmallTokens;
                    break;
                case GachaType.LARGE_TOKEN_GACHA:
                    availableTokenForType = GameContainer.Player.LargeTokens;
                    break;
                case GachaType.RARE_GACHA:
                    availableTokenForType = GameContainer.Player.RareTokens;
                    break;
                case GachaType.PREMIUM_GACHA:
                    // Premium pulls count as whole pulls the player can afford, e.g. 250 diamonds
                    // at a cost of 100 gives 2.
                    availableTokenForType = GameContainer.Player.Diamonds / GetPremiumDiamondCost();
                    break;
                case GachaType.ULTRA_GACHA:
                    availableTokenForType = GameContainer.Player.UltraTokens;
                    break;
            }

            int totalFreeSlots = GetInventoryFreeSlots();

            // The cap is the lower of owned tokens and free slots, e.g. 5 rare tokens with 3 free
            // slots allow at most 3.
            if (availableTokenForType > totalFreeSlots)
            {
                availableTokenForType = totalFreeSlots;
            }

            // If the cap is 0, selectedTokens becomes 0 too.
            if (selectedTokens > availableTokenForType)
            {
                selectedTokens = availableTokenForType;
            }

            // The last argument receives the count chosen in the popup; the premium cost is passed
            // for every type, but the confirm type is DIAMONDS only for premium pulls.
            popupService.DisplayShopConfirm(selectedTokens, availableTokenForType, GachaTypeHelper.ToLocalizedString(selectedGachaType), selectedGachaType == GachaType.PREMIUM_GACHA ? ShopConfirmType.DIAMONDS : ShopConfirmType.TOKENS, GetPremiumDiamondCost(), newCount =>
            {
                selectedTokens = newCount;
                // A count of 0 sends nothing, though it is still stored for the next popup.
                if (selectedTokens != 0)
                {
                    mechAnalyticsService.LogRequestShopPurchase(gachaType, selectedTokens);
                    Connection.SendPacket(new CM_REQUEST_GACHA {gachaType = gachaType, tokensCount = selectedTokens});
                }
            });
        }

        private void UpdateUI()
        {
            UIView.SetValue(PartsShopPanelUI2DElement.lbl_large_cnt, GameContainer.Player.LargeTokens);
            UIView.SetValue(PartsShopPanelUI2DElement.lbl_small_cnt, GameContainer.Player.SmallTokens);
            UIView.SetValue(PartsShopPanelUI2DElement.lbl_rare_cnt, GameContainer.Player.RareTokens);
            UIView.SetValue(PartsShopPanelUI2DElement.lbl_ultra_cnt, GameContainer.Player.UltraTokens);

            UIView.SetLabel(PartsShopPanelUI2DElement.lbl_inventory_space, GetInventoryFreeSlots(), GetInventoryMaxSlots());
            // inventoryEmpty is true while at least one slot is free, which picks the normal title
            // colour; a full inventory gets the requirement-not-met scheme.
            var inventoryEmpty = GetInventoryFreeSlots() > 0;
            UIView.SetLabelColorScheme(PartsShopPanelUI2DElement.lbl_inventory_space, inventoryEmpty ? "UI_TITLE" : "POPUP_REQUIREMENT_NOK");

            UIView.SetButtonEnabled(PartsShopPanelUI2DElement.btn_bronze, CanUseGachaType(GachaType.SMALL_TOKEN_GACHA));
            UIView.SetButtonEnabled(PartsShopPanelUI2DElement.btn_silver, CanUseGachaType(GachaType.LARGE_TOKEN_GACHA));
            UIView.SetButtonEnabled(PartsShopPanelUI2DElement.btn_rare, CanUseGachaType(GachaType.RARE_GACHA));
            UIView.SetButtonEnabled(PartsShopPanelUI2DElement.btn_ultra_rare, CanUseGachaType(GachaType.ULTRA_GACHA));
            UIView.SetButtonEnabled(PartsShopPanelUI2DElement.btn_rare_diamond, CanUseGachaType(GachaType.PREMIUM_GACHA));
        }

        private bool CanUseGachaType(GachaType type)
        {
            // A full inventory disables every gacha button regardless of tokens.
            if (GetInventoryFreeSlots() == 0)
            {
                return false;
            }

            switch (type)
            {
                case GachaType.SMALL_TOKEN_GACHA:
                    return GameContainer.Player.SmallTokens > 0;

                case GachaType.LARGE_TOKEN_GACHA:
                    return GameContainer.Player.LargeTokens > 0;
                
                case GachaType.RARE_GACHA:
                    return GameContainer.Player.RareTokens > 0;
                
                case GachaType.PREMIUM_GACHA:
                    // Premium stays enabled even without diamonds because CallGacha redirects to
                    // the diamond purchase popup.
                    return true;
                
                case GachaType.ULTRA_GACHA:
                    return GameContainer.Player.UltraTokens > 0;
            }

            return false;
        }

        private int GetInventoryFreeSlots()
        {
            // Free slots are capacity minus stored parts, e.g. 40 capacity with 37 parts leaves 3.
            return GameContainer.Player.GetMaxMechPartsStorageCapacity() -
                   GameContainer.Player.MechPartsStorage.Items.Count;
        }

        private int GetInventoryMaxSlots()
        {
            return GameContainer.Player.GetMaxMechPartsStorageCapacity();
        }

        private int GetPremiumDiamondCost()
        {
            // Read from client config on each call, so CallGacha, the affordable count and the
            // popup all take the cost from the same source.
            return GameContainer.ClientConfig.Get<int>(ClientConfigKey.SHOP_PREMIUM_DIAMOND_COST);
        }

        [PacketListener]
        private void OnGachaFailedPacket(SM_GACHA_FAILED packet)
        {
            // Shown whether or not the panel is enabled.
            popupService.DisplayErrorPopupController("Gacha failed: "+packet.reason);
        }

        [PacketListener]
        private void OnGachaSucceesPacket(SM_GACHA_SUCCEES packet)
        {
            // Only the redraw depends on the panel being enabled; the reward popup, analytics and
            // dispatching run regardless.
            if (IsEnabled)
            {
                UpdateUI();
            }

            popupService.DisplayPartRewardPopup(packet.itemIds);

            foreach (long itemId in packet.itemIds)
            {
                // Each returned id must already be in the player's parts storage when this packet
                // is handled, since the part is looked up by id.
                Model.MechParts.MechPart mechPart = GameContainer.Player.MechPartsStorage.Items[itemId];
                mechAnalyticsService.LogShopReward(selectedGachaType, mechPart.MechPartTemplate.Rarity);
                // Pilots also publish a recruited-pilot Open Graph action built from their
                // template.
                if (mechPart is Model.MechParts.Pilot)
                {
                    Model.MechParts.Pilot pilot = mechPart as Model.MechParts.Pilot;
                    PilotTemplate template = pilot.Template;
                    facebookService.PublishOpenGraphAction(FbOpenGraphAction.CreateRecruitedPilot(template));
                }
                // Every received part is announced to dispatcher listeners after it is logged.
                Dispatcher.InventoryItemAdded(mechPart, false);
            }
        }
    }
}
