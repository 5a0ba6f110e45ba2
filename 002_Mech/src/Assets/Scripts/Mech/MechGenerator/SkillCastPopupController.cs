/*
 * Shows a battle popup with the localized name of a used skill and removes it two seconds after it
 * is enabled. SetSkillInfo has to run before the view is enabled, because OnEnabled reads the
 * stored result to fill the label. The removal delay runs as a coroutine on the injected
 * MonoBehaviourWrapper.
 */
using System.Collections;
using Toolbox.DependencyInjection;
using Toolbox.Unity;
using Mech.UI.Views;
using Mech.UI.Localization;
using Mech.Util;
using UI.View;
using UnityEngine;

namespace Assets.Scripts.Mech.MechGenerator
{
public class SkillCastPopupController : DynamicViewController
    {
        private global::Mech.Battle.Pvp.SkillUseResult SkillResult;

        [Inject]
        private MonoBehaviourWrapper monoBehaviourWrapper;

        public override string ViewFilePath
        {
            get { return "Battle/SkillCastPopup"; }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            this.UIView.SetLabel(SkillCastPopupViewElement.lbl_skill_name, SkillResult.Skill.Name.ToLocalizedString());
            monoBehaviourWrapper.StartCoroutine(DelayedDestroy());
        }

        private IEnumerator DelayedDestroy()
        {
            yield return new WaitForSeconds(2.0f);
            this.Destroy();
        }

        /// <summary>
        /// Only stores the result; the label is filled later, when OnEnabled runs.
        /// </summary>
        public void SetSkillInfo(global::Mech.Battle.Pvp.SkillUseResult skillResult)
        {
            this.SkillResult = skillResult;
        }
    }
}
