/*
 * Shows the FAQ as a list of questions; clicking one highlights it and puts its answer in a shared
 * label. Question and answer pairs are found once by probing the LocalizedString enum, then
 * cached. The list is rebuilt from that cache on every enable. selectedQuestion tracks the clicked
 * entry, so at most one entry is marked selected.
 */
using Mech.UI.Localization;
using System;
using System.Collections.Generic;
using Toolbox.DependencyInjection;
using UI.View;

namespace Mech.UI.Views.MainMenu.FAQ
{
    public class FAQPanelUI2DController : ViewController
    {
        [Inject]
        private ViewControllerFactory viewControllerFactory;
        /// <summary>
        /// Null until the first GetData; afterwards it keeps the question-to-answer pairs for the
        /// controller's lifetime.
        /// </summary>
        private Dictionary<LocalizedString, LocalizedString> cachedData;
        private UIListFaqQuestionViewController list;
        private FaqQuestionDynamicController selectedQuestion;

        public override string ViewFilePath
        {
            get
            {
                return "MainMenu/FAQPanelUI2D";
            }
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            UIView.SetButtonHandler(FAQPanelUI2DElement.btn_hide, element => mechGame.DisablePanel<FAQPanelUI2DController>());

            list = UIView.GetComponent<UIListFaqQuestionViewController>(FAQPanelUI2DElement.uilist_questions);

            RebuildList();
        }

        private void UpdateUI()
        {
            RebuildList();
        }

        private void UpdateAnswerUI()
        {
            // With nothing selected, the label is set to a space entry instead of an answer.
            LocalizedString text = selectedQuestion == null ? LocalizedString.SPACE : selectedQuestion.Answer;
            UIView.SetLabel(FAQPanelUI2DElement.lbl_answer, text);
        }

        private void RebuildList()
        {
            // Clearing first stops entries from doubling up when the panel is enabled again.
            list.RemoveAllItems();

            var controllers = new List<FaqQuestionDynamicController>();
            foreach (var keyValuePair in GetData())
            {
                var qa = viewControllerFactory.CreateViewController<FaqQuestionDynamicController>();
                qa.SetData(keyValuePair.Key, keyValuePair.Value);
                qa.OnButtonClicked += OnQuestionClicked;

                controllers.Add(qa);
            }

            list.AddItems(controllers.ToArray());
        }

        private void OnQuestionClicked(FaqQuestionDynamicController qa)
        {
            // The previous entry is deselected first so only one stays highlighted; the Selected
            // setter redraws each entry.
            if (selectedQuestion != null)
            {

                selectedQuestion.Selected = false;
            }
            selectedQuestion = qa;
            qa.Selected = true;

            UpdateAnswerUI();
        }

        private Dictionary<LocalizedString, LocalizedString> GetData()
        {
            if (cachedData == null)
            {
                LoadData();
            }

            return cachedData;
        }

        private void LoadData()
        {
            cachedData = new Dictionary<LocalizedString, LocalizedString>();

            // No upper bound: the loop stops at the first index where either key is undefined,
            // e.g. with FAQ_Q_1 to 3 but only FAQ_A_1 and 2, pairs 1 and 2 load and it stops at 3,
            // so numbering must run unbroken from 1.
            for (int i = 1; ; i++)
            {
                string q = string.Format("FAQ_Q_{0}", i);
                if (!Enum.IsDefined(typeof(LocalizedString), q))
                {
                    break;
                }

                string a = string.Format("FAQ_A_{0}", i);
                if (!Enum.IsDefined(typeof(LocalizedString), a))
                {
                    break;
                }

                // Parsing cannot fail here because both names were checked with IsDefined.
                LocalizedString question = (LocalizedString)Enum.Parse(typeof(LocalizedString), q);
                LocalizedString answer = (LocalizedString)Enum.Parse(typeof(LocalizedString), a);
                cachedData[question] = answer;
            }
        }
    }
}
