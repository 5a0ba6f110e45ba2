/*
 * Main menu panel with tabs for current allies, sent invitations and received invitations, each
 * backed by its own list component in the view. The selected tab picks both the list and the
 * matching dictionary in the player's ally data. RebuildAlliesList empties that list and fills it
 * with one new row per entry. Tab clicks, InitiateAllyView and the global allies-changed event all
 * go through UpdateUI and RebuildAlliesList. The invite button sends the typed account id as an
 * invitation, and the hide button closes the panel through the GUI service.
 */
using System;
using System.Collections.Generic;
using MilaDex.Toolbox.Util;
using Mech.GameData;
using Mech.Model.Allies;
using Mech.SceneControllers;
using Mech.UI.Popup;
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using UI.View;

namespace Mech.UI.Views.MainMenu
{
    public class AlliesPanel2DUIController : ViewController
    {
        /// <summary>
        /// SEARCH has no list, dictionary, highlight or button here; while it is selected,
        /// GetCurrentList returns null and a rebuild does nothing.
        /// </summary>
        public enum AlliesTab
        {
            ALLIES,
            PENDING,
            REQUESTS,
            SEARCH,
        }

        [Inject]
        private GlobalEventDispatcher ged;
        [Inject]
        private MechGuiService guiService;
        [Inject]
        private ViewControllerFactory viewControllerFactory;
        [Inject]
        private AlliesService alliesService;
        [Inject]
        private MechPopupService popupService;

        private Allies.UIListAlliesViewController alliesList;
        private Allies.UIListAlliesViewController pendingAlliesList;
        private Allies.UIListAlliesViewController requestedAlliesList;

        /// <summary>
        /// Starts as ALLIES, the enum's first value, so the first InitiateAllyView shows the allies
        /// tab.
        /// </summary>
        private AlliesTab selectedTab;

        public override string ViewFilePath
        {
            get
            {
                return "MainMenu/AlliesPanelUI2D";
            }
        }

        protected override bool Disables3DUICamera
        {
            get { return true; }
        }

        protected override void OnEnabled()
        {
            RegisterUIEventHandlers();

            // The three list components are looked up on each enable; the rebuild code depends on
            // them being set.
            alliesList = UIView.GetComponent<Allies.UIListAlliesViewController>(AlliesPanelUI2DElement.uilist_allies);
            pendingAlliesList = UIView.GetComponent<Allies.UIListAlliesViewController>(AlliesPanelUI2DElement.uilist_pending);
            requestedAlliesList = UIView.GetComponent<Allies.UIListAlliesViewController>(AlliesPanelUI2DElement.uilist_requested);

            UIView.SetButtonHandler(AlliesPanelUI2DElement.btn_hide, element =>
            {
                guiService.DisablePanel<AlliesPanel2DUIController>();
            });

            // Subscribed here and removed in OnDisabled, so a disabled panel does not rebuild on
            // ally changes.
            ged.OnAlliesChanged += OnAlliesChanged;
        }

        protected override void OnDisabled()
        {
            ged.OnAlliesChanged -= OnAlliesChanged;
        }

        /// <summary>
        /// Fills the panel after it opens, since OnEnabled only wires handlers and finds the lists.
        /// </summary>
        public void InitiateAllyView()
        {
            UpdateUI();
            RebuildAlliesList();
        }

        private void UpdateUI()
        {
            // Shows the highlight sprite and tab content of the selected tab and hides those of
            // the other two.
            UIView.ShowElement(AlliesPanelUI2DElement.sprite_allies_selected, selectedTab == AlliesTab.ALLIES);
            UIView.ShowElement(AlliesPanelUI2DElement.sprite_pending_selected, selectedTab == AlliesTab.PENDING);
            UIView.ShowElement(AlliesPanelUI2DElement.sprite_requests_selected, selectedTab == AlliesTab.REQUESTS);

            UIView.ShowElement(AlliesPanelUI2DElement.tab_allies, selectedTab == AlliesTab.ALLIES);
            UIView.ShowElement(AlliesPanelUI2DElement.tab_pending, selectedTab == AlliesTab.PENDING);
            UIView.ShowElement(AlliesPanelUI2DElement.tab_requests, selectedTab == AlliesTab.REQUESTS);
        }

        private void RebuildAlliesList()
        {
            // Both lookups return null only for a tab without a list, such as SEARCH; the null
            // check then also keeps the null dictionary from being iterated.
            var currentList = GetCurrentList();
            var allyInfos = GetAllyInfos();

            if (currentList != null)
            {
                // Old rows are removed first, so the list is rebuilt from scratch rather than
                // merged with earlier rows.
                currentList.RemoveAllItems();

                var allyUIControllers = new List<global::Mech.UI.Views.DynamicViews.AllyViewDynamicController>();
                foreach (var allyInfo in allyInfos.Values)
                {
                    // Every rebuild creates new row controllers from the factory and subscribes
                    // each one's details event to this panel.
                    var allyUI = viewControllerFactory.CreateViewController<global::Mech.UI.Views.DynamicViews.AllyViewDynamicController>();
                    allyUI.OnDetailsClicked += OnDetailsClicked;
                    // The row type must be set before SetAllyInfo, because that call draws the row
                    // at once using allyViewType.
                    switch (selectedTab)
                    {
                        case AlliesTab.ALLIES:
                            allyUI.allyViewType = global::Mech.UI.Views.DynamicViews.AllyViewDynamicController.AllyViewType.ALLY;
                            break;
                        case AlliesTab.PENDING:
                            allyUI.allyViewType = global::Mech.UI.Views.DynamicViews.AllyViewDynamicController.AllyViewType.PENDING;
                            break;
                        case AlliesTab.REQUESTS:
                            allyUI.allyViewType = global::Mech.UI.Views.DynamicViews.AllyViewDynamicController.AllyViewType.REQUEST;
                            break;
                    }
                    allyUI.SetAllyInfo(allyInfo);
                    allyUIControllers.Add(allyUI);
                }
                // Rows are added in one call in the dictionary's enumeration order; an empty
                // dictionary leaves the list empty.
                currentList.AddItems(allyUIControllers.ToArray());
            }
        }

        private void RegisterUIEventHandlers()
        {
            UIView.SetButtonHandler(AlliesPanelUI2DElement.btn_allies, a => OnTabClicked(AlliesTab.ALLIES));
            UIView.SetButtonHandler(AlliesPanelUI2DElement.btn_pending, a => OnTabClicked(AlliesTab.PENDING));
            UIView.SetButtonHandler(AlliesPanelUI2DElement.btn_requests, a => OnTabClicked(AlliesTab.REQUESTS));
            UIView.SetButtonHandler(AlliesPanelUI2DElement.btn_invite, a => OnInviteAllyClicked());
        }

        private void OnDetailsClicked(AllyInfo allyInfo)
        {
            popupService.DisplayPlayerDetailsPopup(allyInfo.playerOid);
        }

        public void OnTabClicked(AlliesTab newTab)
        {
            // Clicking the tab that is already selected changes and rebuilds nothing.
            if (selectedTab != newTab)
            {
                selectedTab = newTab;
                UpdateUI();
                RebuildAlliesList();
            }
        }

        private void OnInviteAllyClicked()
        {
            // The account id is read from the input field's text and sent as typed.
            var accId = UIView.GetLabel(AlliesPanelUI2DElement.input_ally_acc_id);
            alliesService.SendAllyInvitation(accId);
        }

        /// <summary>
        /// Each change type belongs to one tab and is rebuilt only while that tab is showing; other
        /// tabs pick up the change when selected, since OnTabClicked rebuilds.
        /// </summary>
        private void OnAlliesChanged(AlliesType type)
        {
            switch (type)
            {
                case AlliesType.ALLIED:
                    if (selectedTab == AlliesTab.ALLIES)
                    {
                        RebuildAlliesList();
                        UpdateUI();
                    }
                    break;
                case AlliesType.SENT_INVITATION:
                    if (selectedTab == AlliesTab.PENDING)
                    {
                        RebuildAlliesList();
                        UpdateUI();
                    }
                    break;
                case AlliesType.RECEIVED_INVITATION:
                    if (selectedTab == AlliesTab.REQUESTS)
                    {
                        RebuildAlliesList();
                        UpdateUI();
                    }
                    break;
                // Any AlliesType other than the three handled throws.
                default :
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        private Allies.UIListAlliesViewController GetCurrentList()
        {
            switch (selectedTab)
            {
                case AlliesTab.ALLIES:
                    return alliesList;
                case AlliesTab.PENDING:
                    return pendingAlliesList;
                case AlliesTab.REQUESTS:
                    return requestedAlliesList;
                default :
                    return null;
            }
        }

        /// <summary>
        /// Only the dictionary values are used by the rebuild; the long keys are ignored.
        /// </summary>
        private Dictionary<long, AllyInfo> GetAllyInfos()
        {
            switch (selectedTab)
            {
                case AlliesTab.ALLIES:
                    return global::Mech.GameData.GameContainer.Player.PlayerAllies.Allies;
                case AlliesTab.PENDING:
                    return global::Mech.GameData.GameContainer.Player.PlayerAllies.AlliesSent;
                case AlliesTab.REQUESTS:
                    return global::Mech.GameData.GameContainer.Player.PlayerAllies.AlliesReceived;
                default :
                    return null;
            }
        }
    }
}
