/*
 * Toggles an FPS label by double-clicking a given collider. While the label is shown, it averages
 * the per-frame rate over updateInterval seconds and colours the result red under 10, yellow under
 * 30 and green otherwise.
 */
using UnityEngine;
using Mech.Util.Profiling;

namespace Mech.Util.Profiling.View
{
    public class FpsDisplay : MonoBehaviour {
        public const float DATA_UPDATE_RATE = 2f;

        public float updateInterval = 0.5f;

        public BoxCollider button;

        public UILabel fpsDisplay;

        private float accum = 0;
        private int frames = 0;
        /// <summary>
        /// Starting at 0 makes the first active frame publish a value at once.
        /// </summary>
        private float timeleft = 0;
        private bool active = false;

        void Start()
        {
            UIEventListener.Get(button.gameObject).onDoubleClick += (go) => {
                this.active = !this.active;
                NGUITools.SetActive(fpsDisplay.gameObject, this.active);
            };
        }

        void Update()
        {
            if (!active) return;
            
            timeleft -= Time.deltaTime;
            // Each frame adds timeScale/deltaTime, so at timeScale 1 a 0.02 s frame adds 50; the
            // label shows the mean of these per-frame rates.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;

            if (timeleft <= 0.0) {
                float fps = accum/frames;
                string formatted = string.Format("FPS: {0:F2}", fps);
                fpsDisplay.text = formatted;

                if (fps < 10)
                    fpsDisplay.color = Color.red;
                else if (fps < 30)
                    fpsDisplay.color = Color.yellow;
                else
                    fpsDisplay.color = Color.green;

                timeleft = updateInterval;
                accum = 0.0f;
                frames = 0;
            }
        }
    }
}
