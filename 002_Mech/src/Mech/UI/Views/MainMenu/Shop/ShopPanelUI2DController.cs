/*
 * Runs the shop panel: each button hides this panel or opens a sub-shop through mechGame, and the
 * token counter is refreshed on enable. The parts button hides this panel's content while the
 * parts shop is open. Through the onControllerDisabled callback, the content is shown again and
 * the counter refreshed when that shop closes. The sale and VIP buttons have empty handlers.
 */
using System;
using Mech.GameData;
using Toolbox.UI;

namespace Mech.UI.Views.MainMenu.Shop {

    public class ShopPanelUI2DController : ViewController {
        public override string ViewFilePath {
            get {
                return "Shop/ShopPanelUI2D";
            }
        }

        protected override void OnEnabled() {
            base.OnEnabled();

            UIView.SetButtonHandler(ShopPanelUI2DElement.btn_hide, element => mechGame.DisablePanel<ShopPanelUI2DController>())
                  .SetButtonHandler(ShopPanelUI2DElement.btn_credits, a => mechGame.EnableCreditsShopPanel())
                  .SetButtonHandler(ShopPanelUI2DElement.btn_parts, a => {
                       UIView.ShowElement(ShopPanelUI2DElement.grp_content, false);
                       Action onDisabled = () => {
                           UIView.ShowElement(ShopPanelUI2DElement.grp_content, true);
                           UpdateUI();
                       };
                       mechGame.EnablePanel<PartsShopPanelUI2DController>(onControllerDisabled: onDisabled);
                   })
                  .SetButtonHandler(ShopPanelUI2DElement.btn_power_up, a => mechGame.EnablePanel<ConsumablesShopPanelUI2DController>())
                  .SetButtonHandler(ShopPanelUI2DElement.btn_resources, a => mechGame.EnableResourcesShopPanel())
                  .SetButtonHandler(ShopPanelUI2DElement.btn_sale, a => {
                   })
                  .SetButtonHandler(ShopPanelUI2DElement.btn_vip, a => {
                   });

            UpdateUI();
        }

        /// <summary>
        /// With zero tokens the count label uses the POPUP_REQUIREMENT_NOK color scheme and its
        /// TweenAlpha is switched off. With any tokens, for example 3, it uses BUTTON_FONT and the
        /// tween is enabled.
        /// </summary>
        private void UpdateUI() {
            int packsCount = GameContainer.Player.AllTokens;

            UIView.SetLabel(ShopPanelUI2DElement.lbl_packs_cnt, packsCount)
                  .SetLabelColorScheme(ShopPanelUI2DElement.lbl_packs_cnt, packsCount == 0 ? "POPUP_REQUIREMENT_NOK" : "BUTTON_FONT");
            TweenAlpha tweenAlpha = UIView.GetComponent<TweenAlpha>(ShopPanelUI2DElement.lbl_packs_cnt);
            tweenAlpha.enabled = packsCount > 0;
        }
    }
}
