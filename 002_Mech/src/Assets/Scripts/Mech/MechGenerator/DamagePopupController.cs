/*
 * Spawns a floating battle popup for one attack result or for a crosshair hit, and picks its
 * prefab path from the hit result. It then animates the popup while it fades out. Callers must
 * call SetDamageInfo or SetCrosshairInfo first, because ViewFilePath and OnEnabled both read those
 * fields, and the crosshair flag takes precedence over the attack result. OnEnabled starts a
 * position tween and an alpha tween of equal duration. A coroutine on the injected wrapper then
 * destroys both tweens and the view once the movement has run.
 */
using System.Collections;
using Mech.Battle.Pvp;
using Toolbox.DependencyInjection;
using Toolbox.Unity;
using UI.View;
using UnityEngine;
using Mech.Network.Packets;
using Mech.UI.Views;
using Util.GameObject;

namespace Assets.Scripts.Mech.MechGenerator
{
    public class DamagePopupController : DynamicViewController
    {
        /// <summary>
        /// These are the bounds for the random number shown on crosshair popups; Random.Range with
        /// ints excludes the upper bound, so shown values run from 25 to 74.
        /// </summary>
        private const int MIN_CROSSHAIR_DAMAGE = 25;
        private const int MAX_CROSSHAIR_DAMAGE = 75;

        [Inject]
        private MonoBehaviourWrapper monoBehaviourWrapper;

        /// <summary>
        /// Set by SetDamageInfo and read only when IsCrosshairDamage is false.
        /// </summary>
        private AttackInfo attackInfo;
        /// <summary>
        /// Set to true by SetCrosshairInfo, and nothing in this class resets it, so from then on
        /// this controller uses the crosshair path and motion.
        /// </summary>
        private bool IsCrosshairDamage;
        private Vector3 crosshairPosition;
        private Transform parentCrosshairContainer;

        public override string ViewFilePath
        {
            get
            {
                // Stays empty if the result matches no case below, after the error is logged.
                string result = string.Empty;
                if (IsCrosshairDamage)
                {
                    result =  "Battle/CrosshairDmgPopup";
                }
                else
                {
                    switch (attackInfo.result)
                    {
                        case HitResult.HIT:
                            result = "Battle/DamagePopup";
                            break;
                        case HitResult.CRITICAL_HIT:
                            result = "Battle/CriticalDamagePopup";
                            break;
                        case HitResult.EVADE:
                            result = "Battle/EvadedDamagePopup";
                            break;
                        case HitResult.MISS:
                            result = "Battle/MissedDamagePopup";
                            break;
                        case HitResult.OUT_OF_RANGE:
                            result = "Battle/OutOfRangeDamagePopup";
                            break;
                        default:
                            Debug.LogError("Invalid spawning of DamagePopupController of type: " + attackInfo.result);
                            break;
                    }
                }
                return result;
            }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            // Position and opacity are reset first so the tweens start from the origin at full
            // opacity.
            UIView.gameObject.transform.position = Vector3.zero;
            UIView.GetComponent<UIPanel>().alpha = 1f;
            TweenPosition tweenPosition;

            if (IsCrosshairDamage)
            {
                // Crosshair popups rise 25 units over one second, e.g. from (100, 40, 0) to (100,
                // 65, 0); the popup is reparented so that position is local to the crosshair
                // container.
                tweenPosition = UITweener.Begin<TweenPosition>(UIView.gameObject, 1f);
                tweenPosition.from = crosshairPosition;
                tweenPosition.to = new Vector3(crosshairPosition.x, crosshairPosition.y + 25, crosshairPosition.z);
                UIView.SetLabel(DamagePopupViewElement.lbl_damage, Random.Range(MIN_CROSSHAIR_DAMAGE, MAX_CROSSHAIR_DAMAGE));
                UIView.gameObject.transform.parent = parentCrosshairContainer;
                UIView.gameObject.transform.localPosition = crosshairPosition;
            }
            else if (HitResultHelper.IsSuccess(attackInfo.result))
            {
                // Successful hits take their motion from the RandomTweenPosition component; the
                // other results below use the same motion but set no damage label.
                tweenPosition = UIView.gameObject.GetComponent<RandomTweenPosition>().Initialize();
                //Damage Popup
                UIView.SetLabel(DamagePopupViewElement.lbl_damage, attackInfo.dmg);
                UIValueEffect valueEffect = UIView.GetComponentInChildren<UIValueEffect>();
                // The value effect runs from the full damage down to the damage actually dealt,
                // e.g. dmg 40 with absorbedDmg 10 starts at 50 and settles on 40 over a
                // TransitionTime of 1.
                valueEffect.CurrentValue = attackInfo.dmg + attackInfo.absorbedDmg;
                valueEffect.TargetValue = attackInfo.dmg;
                valueEffect.TransitionTime = 1;
            }
            else
            {
                tweenPosition = UIView.gameObject.GetComponent<RandomTweenPosition>().Initialize();
            }

            //Fade
            TweenAlpha tweenAlpha = UITweener.Begin<TweenAlpha>(UIView.gameObject, tweenPosition.duration);
            // The fade uses the position tween's duration, so the popup reaches zero alpha as its
            // movement ends.
            tweenAlpha.to = 0f;

            monoBehaviourWrapper.StartCoroutine(DelayedDestroy(tweenPosition, tweenAlpha));
        }

        private IEnumerator DelayedDestroy(TweenPosition tweenPosition, TweenAlpha tweenAlpha)
        {
            // Waits for the position tween's delay plus its duration; the alpha tween shares that
            // duration, so both have run before their components and the view are destroyed.
            yield return new WaitForSeconds(tweenPosition.duration + tweenPosition.delay);
            Object.Destroy(tweenPosition);
            Object.Destroy(tweenAlpha);
            Destroy();
        }

        public void SetDamageInfo(AttackInfo attackInfo)
        {
			Debug.Log("Spawning damage info: dmg: " + attackInfo.dmg + " absorb: " + attackInfo.absorbedDmg + " bonus: " + 0 + " hitresult: " + attackInfo.result);
            // Only stored here; it is read when ViewFilePath is resolved and again in OnEnabled.
            this.attackInfo = attackInfo;
        }

        public void SetCrosshairInfo(Vector3 position, Transform parentCrosshairContainer)
        {
            IsCrosshairDamage = true;
            this.parentCrosshairContainer = parentCrosshairContainer;
            crosshairPosition = position;
        }
    }
}
