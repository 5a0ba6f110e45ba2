/*
 * Counts disable requests per layer, so separate callers can each hide a UI camera without undoing
 * one another's hides. One CameraState per layer is created on first use and kept in a static map.
 * The UICamera component on that layer's camera is enabled only when no disable requests remain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mech.SceneControllers {
    public static class UICameraControl {
        private static readonly Dictionary<int, CameraState> cameraStates = new Dictionary<int, CameraState>();

        public static void Enable(int layer, bool enable) {
            if(enable) {
				Enable(layer);
			} else {
				Disable(layer);
			}
        }

		public static void Disable(int layer) {
			// Requests for layer 0 return without touching any state.
			if(layer == 0) {
				return;
			}
			GetCameraState(layer).Disable();
		}
		
		public static void Enable(int layer) {
			if(layer == 0) {
				return;
			}
			GetCameraState(layer).Enable();
		}

        private static CameraState GetCameraState(int layer) {
            CameraState result;
            if(!cameraStates.TryGetValue(layer, out result)) {
                result = new CameraState(layer);
                cameraStates[layer] = result;
            }
            return result;
        }
    }

    public class CameraState {
        private readonly int layer;
        private int disableRequrests = 0;
        private bool cachedEnabled = true;

        public CameraState(int layer) {
            this.layer = layer;
        }

        public void Disable() {
            disableRequrests++;
            Revalidate();
        }

        public void Enable() {
            disableRequrests--;
            Revalidate();
        }

        private void Revalidate() {
            // Example: two Disable calls raise the count to 2. One Enable brings it to 1, so the
            // camera stays disabled; a second Enable brings it to 0 and turns the camera back on.
            bool newEnabled = disableRequrests == 0;
            if(newEnabled != cachedEnabled) {
                Camera camera = NGUITools.FindCameraForLayer(layer);
                if(camera != null) {
                    UICamera uiCamera = camera.GetComponent<UICamera>();
                    if(uiCamera != null) {
                        uiCamera.enabled = newEnabled;
                        // The cached value changes only when a UICamera was found, so a later
                        // Revalidate tries again if the camera was missing.
                        cachedEnabled = newEnabled;
                    }
                }
            }
        }
    }
}
