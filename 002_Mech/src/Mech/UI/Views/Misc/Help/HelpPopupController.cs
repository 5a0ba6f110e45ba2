/*
 * Help popup whose layout file depends on the HelpType given through SetValues; any unlisted type
 * falls back to the main-menu layout. The close button destroys the popup.
 */
using Mech.UI;
using Mech.UI.Localization;
using Toolbox.UI.Popup;
using UnityEngine;
using Toolbox.DependencyInjection;

namespace Mech.UI.Views.Misc.Help {
    public class HelpPopupController : PopupController {
        private HelpType type;

        public override string ViewFilePath {
            get {
                switch (type) {
                    case HelpType.MAIN_MENU: return "Help/HelpMainMenuPopup";
                    case HelpType.GALAXY: return "Help/HelpGalaxyPopup";
                    case HelpType.PLANET: return "Help/HelpPlanetPopup";
                    case HelpType.HANGAR: return "Help/HelpHangarMenuPopup";
                    case HelpType.HANGAR_SLOTS: return "Help/HelpHangarSlotsPopup";
                    case HelpType.ENHANCEMENT: return "Help/HelpEnhancementPopup";
                    default: return "Help/HelpMainMenuPopup";
                }
            }
        }

        /// <summary>
        /// ViewFilePath reads this field, so the layout is chosen by whatever type is set when the
        /// path is requested.
        /// </summary>
        public void SetValues(HelpType type) {
            this.type = type;
        }

        protected override void OnEnabled() {
            base.OnEnabled();
            UIView.SetButtonHandler(HelpPopupElement.btn_close, element => Destroy());
        }
    }
}
