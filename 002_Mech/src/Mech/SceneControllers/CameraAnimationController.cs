/*
 * Plays camera animation clips for battle events (attacks, movement, mech intros and deaths).
 * Before playing, it parents the camera to the left or right fighter. Awake copies every
 * configured clip into the Animation component by name, and PlayAnimation later starts clips by
 * that name. Attack clips are picked from a group keyed by the horizontal distance between the two
 * targets, and RIGHT uses the mirror clip sets. SetupTargets (or the inspector) must supply both
 * targets before any Play method is called. Inspector flags let each event be triggered by hand
 * for testing.
 */
using Mech.StaticData;
using System;
using System.Collections.Generic;
using Toolbox.Util;
using UnityEngine;

namespace Mech.SceneControllers
{
    [RequireComponent(typeof(Animation))]
    public class CameraAnimationController : MonoBehaviour
    {
        /// <summary>
        /// Horizontal gap, in world units, at or below which attacks count as short range.
        /// </summary>
        private const float MIN_CLOSE_DISTANCE = 5f;

        public enum Side
        {
            LEFT,
            RIGHT
        }

        public enum AttackDistance
        {
            LONG,
            SHORT
        }

        [Serializable]
        public class CameraAnimationGroup
        {
            public AttackDistance AttackDistance;

            public AnimationClip[] NormalAnimationClips;

            public AnimationClip[] MirrorAnimationClips;
        }

        [Serializable]
        public class IntroAnimationGroup
        {
            public AnimationClip BipedIntroAnimation;
            public AnimationClip BipedIntroAnimationMirror;

            public AnimationClip RaptorIntroAnimation;
            public AnimationClip RaptorIntroAnimationMirror;

            public AnimationClip SpiderIntroAnimation;
            public AnimationClip SpiderIntroAnimationMirror;
        }

        public Vector3 DeathAnimationCameraPosition;
        public Vector3 DeadAnimationCameraRotation;
        public Transform LeftTarget;
        public Transform RightTarget;

        public AttackDistance TestAttackDistanceAnimation;
        public Side TestSide;
        public bool ExecuteAttackTest;
        public bool ExecuteMovementTest;
        public bool ExecuteDeathTest;
        
        public LegType TestLegType;
        public bool ExecuteIntroAnimationTest;

        public CameraAnimationGroup[] CameraAnimationGroups;
        public IntroAnimationGroup IntroAnimations;
        public AnimationClip[] NormalMovementAnimationClips;
        public AnimationClip[] MirrorMovementAnimationClips;

        /// <summary>
        /// Filled in Awake from CameraAnimationGroups. Dictionary.Add throws if two groups share
        /// the same AttackDistance.
        /// </summary>
        private Dictionary<AttackDistance, CameraAnimationGroup> animationGroups = new Dictionary<AttackDistance, CameraAnimationGroup>();
        
        private void Awake()
        {
            foreach (var animationGroup in CameraAnimationGroups)
            {
                animationGroups.Add(animationGroup.AttackDistance, animationGroup);
                RegisterAnimations(animationGroup.NormalAnimationClips);
                RegisterAnimations(animationGroup.MirrorAnimationClips);
            }

            var introAnimationClips = new List<AnimationClip>
            {
                IntroAnimations.BipedIntroAnimation,
                IntroAnimations.BipedIntroAnimationMirror,
                IntroAnimations.RaptorIntroAnimation,
                IntroAnimations.RaptorIntroAnimationMirror,
                IntroAnimations.SpiderIntroAnimation,
                IntroAnimations.SpiderIntroAnimationMirror
            };

            RegisterAnimations(introAnimationClips);
            RegisterAnimations(MirrorMovementAnimationClips);
            RegisterAnimations(NormalMovementAnimationClips);
        }

        /// <summary>
        /// Adds each clip under its own name and skips names already registered. This means clips
        /// that appear in several groups are added once, and the first clip with a given name wins.
        /// </summary>
        private void RegisterAnimations(IEnumerable<AnimationClip> animationClips)
        {
            foreach (var animationClip in animationClips)
            {
                if (animation.GetClip(animationClip.name) == null)
                {
                    animation.AddClip(animationClip, animationClip.name);
                }
            }
        }

        private void Update()
        {
            // Each test flag is reset before its call so the test runs only once. Only the first
            // set flag is handled per frame, and the attack test runs only inside the editor.
            if (ExecuteAttackTest && PlatformUtil.IsRunningEditor())
            {
                ExecuteAttackTest = false;
                PlayCameraAnimation(TestSide);
            }
            else if (ExecuteMovementTest)
            {
                ExecuteMovementTest = false;
                PlayMovementCameraAnimation(TestSide);
            }
            else if (ExecuteIntroAnimationTest)
            {
                ExecuteIntroAnimationTest = false;
                PlayIntroAnimation(TestLegType, TestSide);
            }
            else if (ExecuteDeathTest)
            {
                ExecuteDeathTest = false;
                PlayDeathAnimation(TestSide);
            }
        }

        public void SetupTargets(Transform leftTarget, Transform rightTarget)
        {
            this.LeftTarget = leftTarget;
            this.RightTarget = rightTarget;
        }

        /// <summary>
        /// Stops any clip and then sets a static pose relative to the chosen target. For the right
        /// side, the local x is negated and the yaw is reflected: position (3,1,0) at yaw 20
        /// becomes (-3,1,0) at yaw 160.
        /// </summary>
        public void PlayDeathAnimation(Side side)
        {
            UpdateCameraParent(side);

            this.animation.Stop();

            var position = this.DeathAnimationCameraPosition;
            var rotation = this.DeadAnimationCameraRotation;

            if (side == Side.RIGHT)
            {
                position.x *= -1;
                rotation.y = 180f - rotation.y;
            }

            this.transform.localPosition = position;
            this.transform.eulerAngles = rotation;
        }

        /// <summary>
        /// Picks the intro clip by leg type, using the mirror version for the right side.
        /// </summary>
        public void PlayIntroAnimation(LegType legType, Side side)
        {
            UpdateCameraParent(side);

            AnimationClip clip = null;
            switch(legType)
            {
                case LegType.BIPED:
                    clip = (side == Side.LEFT) ? IntroAnimations.BipedIntroAnimation : IntroAnimations.BipedIntroAnimationMirror;
                    break;
                case LegType.SPIDER:
                    clip = (side == Side.LEFT) ? IntroAnimations.SpiderIntroAnimation : IntroAnimations.SpiderIntroAnimationMirror;
                    break;
                case LegType.RAPTOR:
                    clip = (side == Side.LEFT) ? IntroAnimations.RaptorIntroAnimation : IntroAnimations.RaptorIntroAnimationMirror;
                    break;
                default:
                    Debug.LogError("Invalid case for leg type: " + legType + " in attempts to play intro animation!");
                    break;
            }

            Debug.Log("Attempting to play intro animation: " + clip.name);
            PlayAnimation(clip.name);
        }

        public void PlayMovementCameraAnimation(Side side)
        {
            UpdateCameraParent(side);
            // The right side uses the mirror clips. A false result means the chosen array is
            // empty.
            if (!PlayRandomAnimation(side == Side.RIGHT ? MirrorMovementAnimationClips : NormalMovementAnimationClips))
            {
                Debug.LogError("Movement animations for side " + side + " does not exist!");
            }
        }

        /// <summary>
        /// If the measured range has no configured group, only an error is logged and the camera is
        /// not reparented.
        /// </summary>
        public void PlayCameraAnimation(Side side)
        {
            var attackDistance = GetAttackDistance();
            if (animationGroups.ContainsKey(attackDistance))
            {
                UpdateCameraParent(side);
                var animationGroup = animationGroups[attackDistance];

                if (!PlayRandomAnimation(side == Side.RIGHT ? animationGroup.MirrorAnimationClips : animationGroup.NormalAnimationClips))
                {
                    Debug.LogError("Attack Camera Animations for : " + attackDistance + " of side: " + side + " does not exist!");
                }
            }
            else
            {
                Debug.LogError("Camera Animation HitType: " + attackDistance + " does not exist!");
            }
        }

        /// <summary>
        /// For example, left x = -2 and right x = 2 gives a gap of 4, which is SHORT. A gap of 6 is
        /// LONG. Only the x axis is considered.
        /// </summary>
        private AttackDistance GetAttackDistance()
        {
            var distance = Math.Abs(LeftTarget.position.x - RightTarget.position.x);
            return (distance <= MIN_CLOSE_DISTANCE) ? AttackDistance.SHORT : AttackDistance.LONG;
        }

        private bool PlayRandomAnimation(AnimationClip[] randomClipsToPick)
        {
            bool retVal;
            // The assignment stores the emptiness check as the result. The integer Random.Range
            // excludes its upper bound, so the index falls in 0..Length-1.
            if (retVal = randomClipsToPick.Length > 0)
            {
                PlayAnimation(randomClipsToPick[UnityEngine.Random.Range(0, randomClipsToPick.Length)].name);
            }
            return retVal;
        }

        /// <summary>
        /// Parenting makes the clip's local motion play relative to the chosen fighter.
        /// </summary>
        private void UpdateCameraParent(Side side)
        {
            transform.parent = (side == Side.RIGHT) ? RightTarget : LeftTarget;
        }

        /// <summary>
        /// Stops the current clip first, so the new one starts cleanly from its first frame.
        /// </summary>
        private void PlayAnimation(string animationClipName)
        {
            if (animation.isPlaying)
            {
                animation.Stop();
            }
            animation.Play(animationClipName);
        }
    }
}
