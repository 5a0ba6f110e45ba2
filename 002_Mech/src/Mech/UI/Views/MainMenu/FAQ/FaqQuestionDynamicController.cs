/*
 * One FAQ row holding a question and its answer; it shows the question, tints its background while
 * selected, and reports clicks through OnButtonClicked so the panel can manage selection.
 */
using Mech.UI.Localization;
using System;
using UI.View;

namespace Mech.UI.Views.MainMenu.FAQ
{
    public class FaqQuestionDynamicController : DynamicViewController
    {
        public LocalizedString Question { get; private set; }
        public LocalizedString Answer { get; private set; }

        private bool selected;
        public Action<FaqQuestionDynamicController> OnButtonClicked;

        public override string ViewFilePath
        {
            get { return "MainMenu/FaqQuestionEntry"; }
        }

        /// <summary>
        /// Stores both strings and draws at once if the view exists; otherwise OnEnabled draws
        /// later.
        /// </summary>
        public void SetData(LocalizedString question, LocalizedString answer)
        {
            Question = question;
            Answer = answer;
            UpdateUI();
        }

        /// <summary>
        /// The setter redraws so the highlight follows the selection state.
        /// </summary>
        public override bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                UpdateUI();
            }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            UIView.SetButtonHandler(FaqQuestionEntryElement.btn_question, a =>
            {
                if (OnButtonClicked != null)
                {
                    OnButtonClicked(this);
                }
            });
            UpdateUI();
        }

        private void UpdateUI()
        {
            // SetData and Selected may be called before the view is enabled, so drawing waits for
            // OnEnabled.
            if (UIView == null)
            {
                return;
            }

            UIView.SetLabel(FaqQuestionEntryElement.lbl_question, Question);
            // A selected row uses the green scheme and an unselected one the "none" scheme.
            UIView.SetSpriteColorScheme(FaqQuestionEntryElement.sprite_background, selected ? "MAIN_FONT_GREEN" : "none");
        }
    }
}
