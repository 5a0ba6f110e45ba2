/*
 * Plays a sound clip when the chosen NGUI input event happens on this object, either at once or
 * after a delay. OnHover, OnPress and OnClick each check their event against the trigger setting
 * and call Play. Play schedules delayed sounds through a TaskManager found in the scene.
 */
using Toolbox.Util;
using UnityEngine;

namespace Mech.UI.UIScripts
{
    public class UIDelayedButtonSound : MonoBehaviour
    {
        public AudioClip audioClip;
        public Trigger trigger;
        public float delay;
        public float volume = 1f;
        public float pitch = 1f;

        private TaskManager taskManager;

        public enum Trigger
        {
            OnClick,
            OnMouseOver,
            OnMouseOut,
            OnPress,
            OnRelease,
        }

        void OnHover (bool isOver)
        {
            if (enabled)
            {
                if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))
                {
                    Play();
                }
            }
        }

        void OnPress (bool isPressed)
        {
            if (enabled)
            {
                if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
                {
                    Play();
                }
            }
        }

        void OnClick ()
        {
            if (enabled && trigger == Trigger.OnClick)
            {
                Play();
            }
        }

        private void Play()
        {
            // Delays of 0.01 s or less play at once; longer delays are scheduled in milliseconds,
            // so 0.25 s becomes 250.
            if (delay <= 0.01f)
            {
                NGUITools.PlaySound(audioClip, volume, pitch);
            }
            else
            {
                // The TaskManager is looked up once and then kept; if none exists, the sound is
                // skipped and the lookup runs again on the next play.
                if (taskManager == null)
                {
                    this.taskManager = FindObjectOfType(typeof (TaskManager)) as TaskManager;
                }
                if (taskManager != null)
                {
                    taskManager.AddTask(() => NGUITools.PlaySound(audioClip, volume, pitch), (long) (delay*1000));
                }
            }
        }
    }
}
