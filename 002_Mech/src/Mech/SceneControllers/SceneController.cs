/*
 * Base for scene controllers. Enable sets the Enabled flag before running the subclass's OnEnable
 * and returns its loading status. Disable runs OnDisable before clearing the flag.
 */
using UnityEngine;
using Toolbox.Util.Resources;

namespace Mech.SceneControllers
{
    public abstract class SceneController
    {

        private bool enabled = false;
        public bool Enabled
        {
            get { return enabled; }
        }

        public LoadingStatus Enable()
        {
            enabled = true;
            return OnEnable();
        }

        public void Disable()
        {
            OnDisable();
            enabled = false;
        }

        protected abstract LoadingStatus OnEnable();
        protected abstract void OnDisable();
    }
}
