/*
 * Toggles the UI camera on the UI_3D layer through UICameraControl's per-layer request counting.
 */
using UnityEngine;

namespace Mech.SceneControllers {
    public class UI3DCameraControl {
        public static void Enable(bool enable) {
            UICameraControl.Enable(LayerMask.NameToLayer("UI_3D"), enable);
        }
    }
}
