/*
 * Turns battle actions into animation aliases played on one Mech3D, and returns their durations
 * where the caller needs them; the actions include moving, attacking, being hit, evading, intro
 * and defeat. Movement combines Mech3D's direction, speed and time helpers with a coroutine on the
 * given wrapper; the coroutine tweens the mech and then sends it back to idle. Skill visuals come
 * from children of the mech's effects object: named effects are switched on and off in place, and
 * attack animations are cloned, with at most one clone tracked at a time.
 */
using System.Collections;
using Mech.Battle.Pvp;
using Mech.StaticData;
using Mech.Util;
using Toolbox.Unity;
using UnityEngine;

namespace Mech.MechGenerator
{
    public class Mech3DController
    {
        /// <summary>
        /// Public because Mech3D.SetActive also plays this alias, with IDLE_ANIMATION_FADE_TIME,
        /// when parking a mech.
        /// </summary>
        public const string IDLE_ANIMATION_NAME = "Idle";
        public const string HANGAR_IDLE_ANIMATION_NAME = "Hanger_Idle";
        private const string DEFEAT_ANIMATION_NAME = "Defeat";
        /// <summary>
        /// The placeholder is filled with the hit type or walk direction, e.g. GetHit_ followed by
        /// the HitType name.
        /// </summary>
        private const string HIT_ANIMATION_NAME = "GetHit_{0}";
        private const string WALK_ANIMATION_NAME = "Walk_{0}";
        private const string EVADE_ANIMATION = "Evade";
        private const string INTRO_ANIMATION = "Intro";
        private const string ATTACKING_EFFECT_PATH = "Characters/Effects/{0}";
        private const float ATTACK_ANIMATION_FADE_TIME = 0.25f;
        public const float IDLE_ANIMATION_FADE_TIME = 0.75f;

        private readonly Mech3D mech3D;
        private readonly ViewControllerFactory viewControllerFactory;
        private readonly MonoBehaviourWrapper monoBehaviourWrapper;

        private GameObject activeAnimationObject;

        public Mech3DController(Mech3D mech3D, ViewControllerFactory viewControllerFactory, MonoBehaviourWrapper monoBehaviourWrapper)
        {
            this.mech3D = mech3D;
            this.viewControllerFactory = viewControllerFactory;
            this.monoBehaviourWrapper = monoBehaviourWrapper;
        }

        public void PlayIdle()
        {
            mech3D.LaunchAnimation(IDLE_ANIMATION_NAME, IDLE_ANIMATION_FADE_TIME);
        }

        public void PlayDefeatAnimation()
        {
            mech3D.LaunchAnimation(DEFEAT_ANIMATION_NAME, ATTACK_ANIMATION_FADE_TIME);
        }

        public float MoveToPosition(float newPosition, bool animate)
        {
            // Moving 25 units gives speed 2.5 and 2 s of travel, and the walk clip plays at 2.5 ×
            // 1.2 = 3x, so longer moves animate faster.
            var walkDirection = mech3D.GetDirection(newPosition);
            var movementSpeed = mech3D.CalculatedMovementSpeed(newPosition);
            var movementTimeInSeconds = mech3D.CalculateMovementTime(movementSpeed);
            Debug.Log("Calculated speed : " + movementSpeed);
            // StartCoroutine runs the coroutine up to its first yield, so the position tween
            // starts before the walk animation below.
            monoBehaviourWrapper.StartCoroutine(ExecuteMovementAction(newPosition, movementTimeInSeconds));
            if (animate)
            {
                mech3D.LaunchAnimation(string.Format(WALK_ANIMATION_NAME, walkDirection.EnumToString()), ATTACK_ANIMATION_FADE_TIME, movementSpeed);
            }
            // Callers get the travel time, not the length of the walk clip.
            return movementTimeInSeconds;
        }

        private IEnumerator ExecuteMovementAction(float newPosition, float movementTimeInSeconds)
        {
            mech3D.MoveToPosition(newPosition, movementTimeInSeconds);
            yield return new WaitForSeconds(movementTimeInSeconds);
            // Idle resumes only after the full travel time, whether or not a walk was animated.
            mech3D.LaunchAnimation(IDLE_ANIMATION_NAME, IDLE_ANIMATION_FADE_TIME);
        }

        public float PlaySkillAnimation(ActiveSkillTemplate skill)
        {
            return mech3D.LaunchSkillAnimation(skill, ATTACK_ANIMATION_FADE_TIME);
        }

        public float PlayAttackAnimation(AttackType attackType)
        {
            return mech3D.LaunchAttackAnimation(attackType, ATTACK_ANIMATION_FADE_TIME);
        }

        public float PlayGetHitAnimation(HitType hitType)
        {
            // string.Format inserts the enum's name, so a clip with that GetHit_ alias must be
            // registered.
            return mech3D.LaunchAnimation(string.Format(HIT_ANIMATION_NAME, hitType), ATTACK_ANIMATION_FADE_TIME);
        }

        public void SetSkillEffectActive(VisualEffect effect, bool active)
        {
            // Requires an effects object with a child named by the effect's EnumToString text.
            mech3D.EffectsObject.transform.FindChild(effect.EnumToString()).gameObject.SetActive(active);
        }

        public void PlayEvadeAnimation()
        {
            mech3D.LaunchAnimation(EVADE_ANIMATION, ATTACK_ANIMATION_FADE_TIME);
        }

        public void PlayIntroAnimation()
        {
            mech3D.LaunchAnimation(INTRO_ANIMATION, ATTACK_ANIMATION_FADE_TIME);
        }

        public void PlaySkillAttackAnimation(string attackingAnimation)
        {
            // Only one cloned attack animation is tracked; a running clone is destroyed before the
            // new one replaces it.
            if (activeAnimationObject != null)
            {
                Debug.LogWarning("Destroying currently active skill attack animation: " + activeAnimationObject.name +
                                 "! Can't run two at same time.");
                Object.Destroy(activeAnimationObject);
            }
            Transform animationTransform = mech3D.EffectsObject.transform.FindChild(attackingAnimation);
            // The clone, not the template child under the effects object, is parented at the
            // base's origin and activated.
            activeAnimationObject = (GameObject)Object.Instantiate(animationTransform.gameObject);
            activeAnimationObject.transform.parent = mech3D.BaseMechObject.transform;
            activeAnimationObject.transform.localPosition = Vector3.zero;
            activeAnimationObject.SetActive(true);
        }

        public void DestroySkillAttackAnimation()
        {
            // Destroys only the current clone; the template under the effects object is left as it
            // is.
            Object.Destroy(activeAnimationObject);
        }
    }
}
