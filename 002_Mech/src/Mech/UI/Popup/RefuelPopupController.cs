/*
 * Lets the player refill the selected ship's fuel for diamonds or ask friends for fuel. On enable
 * it builds the message, reads the diamond cost from client config and binds the three buttons.
 * The refuel button closes the popup and then either reports a full tank, sends a refuel request,
 * or opens the diamond purchase popup.
 */
using Mech.Analytics;
namespace Mech.UI.Popup {

    using Facebook;
    using ToolboxScripts.UI;
    using Config;
    using GameData;
    using Network.Packets;
    using Toolbox.DependencyInjection;
    using Toolbox.UI.Popup;
    using UI.Localization;
    using UI.Views;

    public class RefuelPopupController : PopupController {

        [Inject] private Toolbox.Network.Connection connection;
        [Inject] private MechPopupService popupService;
        [Inject] private FacebookService facebookService;
        /// <summary>
        /// When true, the out-of-fuel text is added to the refuel message; otherwise an empty
        /// string fills that slot.
        /// </summary>
        public bool ShowOutOfFuelMessage = false;

        
        private int refuelDiamondCost;

        protected override void OnEnabled() {
            this.UIView.SetLabel(RefuelPopupViewElement.lbl_message, LocalizedString.LBL_REFUEL_MESSAGE,
                ShowOutOfFuelMessage ? global::Localization.instance.Get(LocalizedString.LBL_OUT_OF_FUEL.ToString()) : string.Empty);

            // Read on each enable and used both for the label and for the affordability check in
            // OnRequestRefuel.
            this.refuelDiamondCost = GameContainer.ClientConfig.Get<int>(ClientConfigKey.REFUEL_DIAMOND_COST);
            this.UIView.SetLabel(RefuelPopupViewElement.lbl_cost, this.refuelDiamondCost);

            this.UIView.SetButtonHandler(RefuelPopupViewElement.btn_close_popup, (a) => this.Destroy());
            this.UIView.SetButtonHandler(RefuelPopupViewElement.btn_ask_friends, OnRequestFriendsForFuel);
            this.UIView.SetButtonHandler(RefuelPopupViewElement.btn_refuel, OnRequestRefuel);
        }

        void OnRequestFriendsForFuel(UIElement element) {
            this.Destroy();
            facebookService.WallPost_FuelRequest();
        }

        void OnRequestRefuel(UIElement element) {
            this.Destroy();
            // Checked before cost, so a full tank gets the error even when the player has enough
            // diamonds.
            if (GameData.GameContainer.Player.SelectedShip.Fuel == GameData.GameContainer.Player.SelectedShip.MaxFuel) {
                popupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.LBL_FUEL_IS_FULL));
            }
            else if (GameData.GameContainer.Player.Diamonds >= this.refuelDiamondCost) {
                connection.SendPacket(new Network.Packets.CM_REQUEST_REFUEL() {
                    shipOid = GameContainer.Player.SelectedShip.UniqueId
                });
            }
            else {
                popupService.DisplayDiamondPurchasePopup(DiamondPurchaseInitiator.REFUEL_POPUP);
            }
        }

        public override string ViewFilePath {
            get { return "Popups/RefuelPopupView"; }
        }
    }
}
