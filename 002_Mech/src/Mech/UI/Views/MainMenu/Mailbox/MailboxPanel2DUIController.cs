using System.Collections.Generic;
using Mech.GameData;
using Mech.Model.Mailbox;
using Mech.Network.Packets;
using Mech.UI.Localization;
using Mech.UI.Views.DynamicViews;
using Toolbox.DependencyInjection;
using Toolbox.UI;

namespace Mech.UI.Views.MainMenu.Mailbox
{
    /// <summary>
    /// Mailbox panel with one mail list and three tabs: rewards, referral bonuses, and war for
    /// every other mail (war reports, battle results, revenges and messages).
    /// </summary>
    public class MailboxPanel2DUIController : ViewController
    {
        public enum MailboxTab
        {
            WAR,
            REWARDS,
            REFERRAL,
        }

        [Inject]
        private GlobalEventDispatcher ged;
        [Inject]
        private ViewControllerFactory viewControllerFactory;
        [Inject]
        private MailService mailService;

        private UIListMailViewController mailList;

        private MailboxTab selectedTab;

        public override string ViewFilePath
        {
            get
            {
                return "MainMenu/MailboxPanelUI2D";
            }
        }

        protected override bool Disables3DUICamera
        {
            get { return true; }
        }

        /// <summary>
        /// The list is looked up here, so it is only valid while the panel is enabled.
        /// </summary>
        protected override void OnEnabled()
        {
            mailList = UIView.GetComponent<UIListMailViewController>(MailboxPanelUI2DElement.uilist_mails);

            UIView.SetButtonHandler(MailboxPanelUI2DElement.btn_hide, element =>
            {
                mechGame.DisablePanel<MailboxPanel2DUIController>();
            });
            UIView.SetButtonHandler(MailboxPanelUI2DElement.btn_war, a => OnTabClicked(MailboxTab.WAR));
            UIView.SetButtonHandler(MailboxPanelUI2DElement.btn_rewards, a => OnTabClicked(MailboxTab.REWARDS));
            UIView.SetButtonHandler(MailboxPanelUI2DElement.btn_referral, a => OnTabClicked(MailboxTab.REFERRAL));
            UIView.SetButtonHandler(MailboxPanelUI2DElement.btn_ok_all, a => OnOkAllClicked());

            // Subscribed on enable and removed on disable, so a hidden panel ignores mail changes.
            ged.OnMailAdded += OnMailAdded;
            ged.OnMailRemoved += OnMailRemoved;
        }

        protected override void OnDisabled()
        {
            ged.OnMailAdded -= OnMailAdded;
            ged.OnMailRemoved -= OnMailRemoved;
        }

        /// <summary>
        /// Must be called after enabling; opens the war tab.
        /// </summary>
        public void InitializeMailboxView()
        {
            SelectTab(MailboxTab.WAR);
        }

        /// <summary>
        /// Must be called after enabling; opens the rewards tab.
        /// </summary>
        public void InitializeMailboxRewardsView()
        {
            SelectTab(MailboxTab.REWARDS);
        }

        /// <summary>
        /// Clicking the tab that is already selected does nothing.
        /// </summary>
        private void OnTabClicked(MailboxTab newTab)
        {
            if (selectedTab != newTab)
            {
                SelectTab(newTab);
            }
        }

        private void SelectTab(MailboxTab newTab)
        {
            selectedTab = newTab;
            RebuildMailList();
            UpdateUI();
        }

        /// <summary>
        /// All rows are removed and recreated from the tab's mails. Unread mails shown here are
        /// marked read.
        /// </summary>
        private void RebuildMailList()
        {
            mailList.RemoveAllItems();

            var tabMails = GetTabMails(selectedTab);
            var mailUIControllers = new List<MailViewDynamicController>();
            var unreadMails = new List<MailPacket>();
            foreach (var mail in tabMails)
            {
                mailUIControllers.Add(CreateMailUI(mail));
                if (mail.unread)
                {
                    unreadMails.Add(mail);
                }
            }
            mailList.AddItems(mailUIControllers.ToArray());

            if (unreadMails.Count > 0)
            {
                mailService.SetMailsRead(unreadMails);
            }
        }

        private MailViewDynamicController CreateMailUI(MailPacket mail)
        {
            var mailUI = viewControllerFactory.CreateViewController<MailViewDynamicController>();
            mailUI.Mail = mail;
            mailUI.OnButtonClicked += OnMailButtonClicked;
            mailUI.OnRevangeClicked += OnRevengeClicked;
            return mailUI;
        }

        /// <summary>
        /// The war tab counts its pending reports plus its unread messages; the other tabs count
        /// their pending mails. A count of 0 hides its label.
        /// </summary>
        private void UpdateUI()
        {
            UIView.ShowElement(MailboxPanelUI2DElement.sprite_war_selected, selectedTab == MailboxTab.WAR);
            UIView.ShowElement(MailboxPanelUI2DElement.sprite_rewards_selected, selectedTab == MailboxTab.REWARDS);
            UIView.ShowElement(MailboxPanelUI2DElement.sprite_referral_selected, selectedTab == MailboxTab.REFERRAL);

            MailBox mailBox = GameContainer.Player.MailBox;
            SetNewCount(MailboxPanelUI2DElement.lbl_war_new, mailBox.WarReportsCount + mailBox.UnreadMessagesCount);
            SetNewCount(MailboxPanelUI2DElement.lbl_rewards_new, mailBox.RewardsCount);
            SetNewCount(MailboxPanelUI2DElement.lbl_referral_new, mailBox.ReferralBonusesCount);

            // Rewards and bonuses are accepted, everything else is removed.
            UIView.SetLabel(MailboxPanelUI2DElement.lbl_btn_ok_all, selectedTab == MailboxTab.WAR ? LocalizedString.BTN_REMOVEALL : LocalizedString.BTN_ACCEPTALL);
            UIView.SetButtonEnabled(MailboxPanelUI2DElement.btn_ok_all, GetTabMails(selectedTab).Count > 0);
        }

        private void SetNewCount(MailboxPanelUI2DElement element, int count)
        {
            UIView.ShowElement(element, count > 0);
            UIView.SetLabel(element, count);
        }

        /// <summary>
        /// Accepting or removing a mail is the same request; the row goes once the server confirms
        /// the removal.
        /// </summary>
        private void OnMailButtonClicked(MailViewDynamicController mailUI)
        {
            mailService.RemoveMails(mailUI.Mail.mailOid);
        }

        private void OnRevengeClicked(MailViewDynamicController mailUI)
        {
            mailService.RevengeBattle(mailUI.Mail.mailOid);
        }

        private void OnOkAllClicked()
        {
            var tabMails = GetTabMails(selectedTab);
            if (tabMails.Count > 0)
            {
                var mailOids = new long[tabMails.Count];
                for (int i = 0; i < mailOids.Length; i++)
                {
                    mailOids[i] = tabMails[i].mailOid;
                }
                mailService.RemoveMails(mailOids);
            }
        }

        /// <summary>
        /// A new mail gets a row only when it belongs to the open tab; the counters update either
        /// way.
        /// </summary>
        private void OnMailAdded(MailPacket mail)
        {
            if (GetTab(mail.type) == selectedTab)
            {
                mailList.AddItems(CreateMailUI(mail));
                if (mail.unread)
                {
                    mailService.SetMailsRead(new List<MailPacket> {mail});
                }
            }
            UpdateUI();
        }

        private void OnMailRemoved(long mailOid)
        {
            var removedMailUIs = mailList.GetItems(mailUI => mailUI.Mail.mailOid == mailOid);
            mailList.RemoveItems(removedMailUIs.ToArray());
            UpdateUI();
        }

        private List<MailPacket> GetTabMails(MailboxTab tab)
        {
            var tabMails = new List<MailPacket>();
            foreach (var mail in GameContainer.Player.MailBox.Mails)
            {
                if (GetTab(mail.type) == tab)
                {
                    tabMails.Add(mail);
                }
            }
            return tabMails;
        }

        private static MailboxTab GetTab(MailType type)
        {
            if (type.IsReward())
            {
                return MailboxTab.REWARDS;
            }
            if (type.IsReferralBonusMail())
            {
                return MailboxTab.REFERRAL;
            }
            return MailboxTab.WAR;
        }
    }
}
