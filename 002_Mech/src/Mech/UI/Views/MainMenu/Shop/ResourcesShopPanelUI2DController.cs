/*
 * Runs the resources shop for the selected ship. It shows fuel with a refuel button, the diamond
 * balance, and a drone purchase offer while the ship is below its configured limit of additional
 * drones. On enable it caches the drone vendor item, binds the buttons, subscribes to ship and
 * player changes and draws; OnDisabled unsubscribes. Buying a drone goes through a diamond spend
 * confirmation that sends CM_VENDOR_BUY for one unit. A vendor buy result redraws the panel while
 * it is enabled.
 */
using System;
using System.Collections.Generic;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Popup;
using Mech.UI.Localization;
using Mech.Analytics;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using UI.View;

namespace Mech.UI.Views.MainMenu.Shop
{
    public class ResourcesShopPanelUI2DController : ViewController
    {
        [Inject]
        protected StaticDataLoader sdl;
        [Inject]
        protected Connection connection;
        [Inject] private GlobalEventDispatcher Dispatcher;
        [Inject] private MechPopupService popupService;

        /// <summary>
        /// Set by UpdateDroneVendorItem on enable; UpdateDroneUI and the buy-drone button read its
        /// price and id, so a BUILD_DRONE item must exist in vendor data.
        /// </summary>
        private VendorItemTemplate droneVendorItem;

        public override string ViewFilePath
        {
            get { return "Shop/ResourcesShopPanelUI2D"; }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            // Runs before the button setup and UpdateUI so the drone item is known when its price
            // is drawn.
            UpdateDroneVendorItem();


            UIView.SetButtonHandler(ResourcesShopPanelUI2DElement.btn_close, element => mechGame.DisablePanel<ResourcesShopPanelUI2DController>());
            UIView.SetButtonHandler(ResourcesShopPanelUI2DElement.btn_add_diamonds,
                element => popupService.DisplayDiamondPurchasePopup(DiamondPurchaseInitiator.VENDOR));
            UIView.SetButtonHandler(ResourcesShopPanelUI2DElement.btn_refuel,
                element => popupService.DisplayRefuelPopup(false));
            // The price and id are read from the cached drone item when the button is clicked.
            UIView.SetButtonHandler(ResourcesShopPanelUI2DElement.btn_buy_drone,
                element => popupService.DisplayDiamondSpendConfirm(droneVendorItem.Price, LocalizedString.COMMON_DRONE, DiamondPurchaseInitiator.VENDOR, ()=>connection.SendPacket(new CM_VENDOR_BUY
                {
                    shipOid = GameContainer.Player.SelectedShip.ShipUniqueId,
                    itemId = droneVendorItem.Id,
                    countMultiply = 1
                })));

            RegisterDispatcherEventHandlers();

            UpdateUI();
        }

        protected override void OnDisabled() {
            base.OnDisabled();

            UnRegisterDispatcherEventHandlers();
        }

        private void UpdateUI()
        {
            UpdateFuelUI();
            UpdateDroneUI();

            UIView.SetLabel(ResourcesShopPanelUI2DElement.lbl_diamond_count, GameContainer.Player.Diamonds);
        }

        private void UpdateDroneUI()
        {
            // Example: with 1 additional drone and a configured maximum of 2 the offer is shown;
            // at 2 it is hidden.
            UIView.ShowElement(ResourcesShopPanelUI2DElement.grp_drones, GetCurrentAdditionalDrones() < GetMaxAdditionalDrones());
            UIView.SetLabel(ResourcesShopPanelUI2DElement.lbl_drone_price, droneVendorItem.Price);
        }

        private void UpdateFuelUI()
        {
            int fuel = GameContainer.Player.SelectedShip.Fuel;
            int maxFuel = GameContainer.Player.SelectedShip.MaxFuel;
            UIView.SetLabel(ResourcesShopPanelUI2DElement.lbl_fuel, fuel, maxFuel);
            // The float cast keeps the fraction, e.g. 30 of 120 fuel gives 0.25.
            UIView.SetValue(ResourcesShopPanelUI2DElement.pb_fuel, (float) fuel/maxFuel);
            // Refuel is disabled when the tank is full.
            UIView.SetButtonEnabled(ResourcesShopPanelUI2DElement.btn_refuel, fuel < maxFuel);
        }

        private void RegisterDispatcherEventHandlers()
        {
            Dispatcher.OnShipChanged += OnShipChanged;
            Dispatcher.OnPlayerChanged += UpdateUI;
        }

        private void UnRegisterDispatcherEventHandlers()
        {
            Dispatcher.OnShipChanged -= OnShipChanged;
            Dispatcher.OnPlayerChanged -= UpdateUI;
        }
        private void OnShipChanged(Ship ship)
        {
            UpdateUI();
        }

        private int GetCurrentAdditionalDrones()
        {
            return GameContainer.Player.SelectedShip.AdditionalDrones;
        }

        private int GetMaxAdditionalDrones()
        {
            return GameContainer.ClientConfig.Get<int>(Config.ClientConfigKey.SHIP_MAX_ADDITIONAL_DRONES);
        }

        private void UpdateDroneVendorItem()
        {
            foreach (KeyValuePair<int,VendorItemTemplate> keyValuePair in sdl.DATA.VendorData.ItemList)
            {
                VendorItemTemplate vendorItemTemplate = keyValuePair.Value;
                // The first BUILD_DRONE item in the dictionary's enumeration order is used; if
                // none exists, the field keeps its previous value.
                if (vendorItemTemplate.Type == VendorItemType.BUILD_DRONE)
                {
                    droneVendorItem = vendorItemTemplate;
                    return;
                }
            }
        }

        [PacketListener]
        private void On_SM_VENDOR_BUY_RESULT(SM_VENDOR_BUY_RESULT packet)
        {
            // Purchase results only redraw an enabled panel; failures get no popup here.
            if (IsEnabled)
            {
                UpdateUI();
            }
        }
    }
}
