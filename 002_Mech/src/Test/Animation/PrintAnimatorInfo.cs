/*
 * Logs a message when layer 0 of the assigned Animator reaches a chosen frame, counting 30 frames
 * per second.
 */
using System;
using UnityEngine;

namespace Test.Animation
{
    public class PrintAnimatorInfo : MonoBehaviour
    {
        const int FRAMES_PER_SECOND = 30;

        public Animator Animator;
        public int LayerCount;
        public int FrameToShowAwesomeText;

        private float timePassed;

        void Awake()
        {
            LayerCount = Animator.layerCount;
        }

        void Update()
        {
            this.timePassed += Time.deltaTime;
            this.timePassed = 0;

            AnimatorStateInfo stateInfo = Animator.GetCurrentAnimatorStateInfo(0);

            // Multiplying normalizedTime by the state length gives seconds into the state, and
            // multiplying that by 30 gives the frame. For example, a 2 s state at 0.5 is frame 30,
            // and the log fires within a quarter frame of FrameToShowAwesomeText.
            if (Math.Abs(stateInfo.normalizedTime * stateInfo.length * FRAMES_PER_SECOND - FrameToShowAwesomeText) < 0.25f)
            {
                Debug.Log("Show Awesome Text!!! This is it matha fuka");
            }
        }
    }
}
