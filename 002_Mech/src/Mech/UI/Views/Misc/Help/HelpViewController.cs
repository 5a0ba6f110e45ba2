/*
 * Tab-like help panel: clicking a button shows its group, hides the one shown before and hides the
 * default message. Every group starts hidden in Start.
 */
using Mech.UI.Localization;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using UI.View;
using UnityEngine;
using Mech.UI.Views.MainMenu;

namespace Mech.UI.Views.Misc.Help {
    public class HelpViewController : MonoBehaviour {

        [System.Serializable]
        public class HelpElementInfo {
            public GameObject grp;
            public GameObject button;
        }

        public GameObject defaultMessage;
        public HelpElementInfo[] HelpElemenInfos;

        /// <summary>
        /// The entry currently shown; null until the first click.
        /// </summary>
        private HelpElementInfo active = null;

        void Start() {
            foreach (HelpElementInfo helpElement in HelpElemenInfos) {
                // Each click delegate captures its own entry through this local.
                HelpElementInfo immutableHIF = helpElement;
                UIEventListener.Get(helpElement.button).onClick += delegate (GameObject go) {
                    if (active != null)
                        active.grp.SetActive(false);
                    active = immutableHIF;
                    active.grp.SetActive(true);
                    defaultMessage.SetActive(false);
                };
                helpElement.grp.SetActive(false);
            }
        }
    }

}
