/*
 * Shows a battle popup for one skill effect, with the skill's localized name and the effect's
 * value, and removes it two seconds after it is enabled. SetEffectResult must run before the view
 * path is read or the view is enabled. ViewFilePath picks the prefab from the stored effect type,
 * and OnEnabled reads both the effect and the skill template that SetEffectResult looked up from
 * static data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Toolbox.DependencyInjection;
using Toolbox.Unity;
using Mech.Battle.Pvp;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Views;
using Mech.Util;
using UI.View;
using UnityEngine;

namespace Assets.Scripts.Mech.MechGenerator
{
    public class SkillEffectPopupController : DynamicViewController
    {
        [Inject]
        private StaticDataLoader sdl;

        [Inject]
        private MonoBehaviourWrapper monoBehaviourWrapper;

        private EffectResult EffectResult;
        private ActiveSkillTemplate SkillTemplate;

        public override string ViewFilePath
        {
            get
            {
                // Each supported effect type has its own popup prefab, so a DMG result loads
                // "Battle/SkillEffectDmgPopup".
                switch (EffectResult.effect)
                {
                    case EffectType.DMG:
                        return "Battle/SkillEffectDmgPopup";
                    case EffectType.HEAL:
                        return "Battle/SkillEffectHealPopup";
                    case EffectType.EXTRA_HIT:
                        return "Battle/SkillEffectExtraHitPopup";
                    case EffectType.FOCUS_DMG:
                        return "Battle/SkillEffectFocusDmgPopup";
                    default:
                        // Any effect type not listed above has no popup path and throws here, so a
                        // new effect type needs its own case.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            this.UIView.SetLabel(SkillEffectPopupViewElement.lbl_skill_name, SkillTemplate.Name.ToLocalizedString());
            this.UIView.SetLabel(SkillEffectPopupViewElement.lbl_value, EffectResult.value);
            monoBehaviourWrapper.StartCoroutine(DelayedDestroy());
        }

        private IEnumerator DelayedDestroy()
        {
            yield return new WaitForSeconds(2.0f);
            this.Destroy();
        }

        public void SetEffectResult(EffectResult effectResult)
        {
            this.EffectResult = effectResult;
            // The template is resolved once, by the effect's skillId, so OnEnabled can read the
            // skill name without another static-data lookup.
            SkillTemplate = sdl.DATA.ActiveSkillData.SkillList[EffectResult.skillId];
        }
    }
}
