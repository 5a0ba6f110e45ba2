/*
 * Displays one mailbox entry. Assigning Mail derives the message elements from the packet and
 * redraws the entry, and OnEnabled wires the OK and revenge buttons to public callbacks before
 * redrawing. UpdateUI shows only the group that matches the mail type and sets the elapsed-time
 * label. It then dispatches to a per-type method that fills labels from the message elements or
 * packet fields. When the type carries rewards, the attached amounts become a list that is passed
 * to the injected rewards sub-controller registered under grp_rewards.
 */
using System;
using System.Collections.Generic;
using Mech.Model.Mailbox;
using Mech.UI.Views.Misc;
using Mech.Util;
using Mech.Network.Packets;
using UI.View;
using Toolbox.UI;
using Toolbox.DependencyInjection;
using ToolboxScripts.UI;
using Mech.StaticData;
using UnityEngine;
using Mech.UI.Localization;
using Mech.GameData;

namespace Mech.UI.Views.DynamicViews
{
	public class MailViewDynamicController : DynamicViewController {
		[Inject]
		private RewardsSubViewController rewardsController;
		/// <summary>
		/// Packet currently shown. It stays null until Mail is assigned, and UpdateUI draws nothing
		/// while it is null.
		/// </summary>
		private MailPacket mail;
		/// <summary>
		/// Message parts derived from mail by MailHelper; the per-type methods read them by index
		/// through GetElement.
		/// </summary>
		private string[] messageElements;
		/// <summary>
		/// Raised with this entry when btn_ok is clicked; the click does nothing if no subscriber
		/// is attached.
		/// </summary>
		public Action<MailViewDynamicController> OnButtonClicked;
		/// <summary>
		/// Raised with this entry when btn_revenge is clicked, with the same null check as
		/// OnButtonClicked.
		/// </summary>
		public Action<MailViewDynamicController> OnRevangeClicked;

		public override string ViewFilePath {
			get 
			{
				return "MainMenu/MailEntry";
			}
		}

		public MailPacket Mail 
		{
			get {
				return this.mail;
			}
			// Elements are derived before UpdateUI because the per-type methods read them through
			// GetElement. If the view is not built yet, UpdateUI returns early and OnEnabled
			// redraws later.
			set 
			{
				this.mail = value;
				this.messageElements = MailHelper.GetMessageElements(this.mail);
				this.UpdateUI();
			}
		}

		protected override void InitializeController()
		{
			base.InitializeController();
			// Hooks the injected rewards sub-controller to the grp_rewards group so UpdateRewards
			// can feed it data.
			RegisterSubViewController(this.rewardsController, Mail2DUIElement.grp_rewards);
		}

		/// <summary>
		/// The handlers test the callback at click time, so subscribers attached after enabling
		/// still receive clicks. The final redraw covers mail that was assigned before the view
		/// existed.
		/// </summary>
		protected override void OnEnabled ()
		{
			this.UIView.SetButtonHandler(Mail2DUIElement.btn_ok, a => 
			{
				if(OnButtonClicked != null)
				{
					OnButtonClicked(this);
				}
			});

			this.UIView.SetButtonHandler(Mail2DUIElement.btn_revenge, a => 
			{
				if(OnRevangeClicked != null)
				{
					OnRevangeClicked(this);
				}
			});
			this.UpdateUI();
		}

		public void UpdateUI()
		{
			// This guard lets Mail be set before the view is loaded, and lets UpdateUI run with no
			// mail, without drawing anything.
			if (this.UIView == null || this.mail == null)
			{
				return;
			}
			// Each group is shown only when its type matches, so at most one is visible; a type
			// outside this list shows none of them.
			this.UIView.ShowElement(Mail2DUIElement.grp_planet_battle_reward, this.mail.type == MailType.GW_PLANET_VICTORY);
			this.UIView.ShowElement(Mail2DUIElement.grp_planet_battle_lost, this.mail.type == MailType.GW_PLANET_LOSE);
			this.UIView.ShowElement(Mail2DUIElement.grp_war_victory_reward, this.mail.type == MailType.GW_VICTORY);
			this.UIView.ShowElement(Mail2DUIElement.grp_war_defeat_reward, this.mail.type == MailType.GW_LOOSE);
			this.UIView.ShowElement(Mail2DUIElement.grp_war_tie_reward, this.mail.type == MailType.GW_TIE);
			this.UIView.ShowElement(Mail2DUIElement.grp_base_assaulted, this.mail.type == MailType.BASE_ASSAULTED);
			this.UIView.ShowElement(Mail2DUIElement.grp_referral_reward, this.mail.type == MailType.REFERRAL_BONUS);
			this.UIView.ShowElement(Mail2DUIElement.grp_referree_reward, this.mail.type == MailType.REFERREE_BONUS);
			this.UIView.ShowElement(Mail2DUIElement.grp_message, this.mail.type == MailType.MESSAGE);
			this.UIView.ShowElement(Mail2DUIElement.grp_base_assault_victory, this.mail.type == MailType.BASE_ASSAULT_DEFENDED);
			this.UIView.ShowElement(Mail2DUIElement.grp_daily_reward, this.mail.type == MailType.DAILY_REWARD);
			this.UIView.ShowElement(Mail2DUIElement.grp_achievement_rank_reward, this.mail.type == MailType.ACHIEVEMENT_RANK_REWARD);
			this.UIView.ShowElement(Mail2DUIElement.grp_ally_competition_reward, this.mail.type == MailType.ALLY_COMPETITION_REWARD);
			this.UIView.ShowElement(Mail2DUIElement.grp_fuel_gift, this.mail.type == MailType.FUEL_GIFT);
			this.UIView.ShowElement(Mail2DUIElement.grp_revenged, this.mail.type == MailType.REVENGE);

			// Elapsed time is server time minus the mail timestamp, so both must share a clock and
			// unit; StringUtil.FormatDHMS formats the difference.
			long timeAgo = (MilaDex.Toolbox.Util.DateUtil.ServerTime.GetServerTime() - this.mail.timestamp);


			this.UIView.SetLabel(Mail2DUIElement.lbl_time_ago, StringUtil.FormatDHMS(timeAgo, false));

            // Types absent from this switch keep whatever labels were set before. BASE_ASSAULTED
            // and REVENGE share one label layout but show different groups above.
            switch (this.mail.type)
            {
                case MailType.GW_PLANET_VICTORY:
                case MailType.GW_PLANET_LOSE:
                    this.UpdateBattleResultUI();
                    break;

                case MailType.GW_VICTORY:
                case MailType.GW_LOOSE:
                case MailType.GW_TIE:
                    this.UpdateGWRewardUI();
                    break;

                case MailType.BASE_ASSAULTED:
                case MailType.REVENGE:
                    this.UpdateBaseAssaultedUI();
                    break;

                case MailType.REFERRAL_BONUS:
                    this.UpdateReferralUI();
                    break;

                case MailType.REFERREE_BONUS:
                    this.UpdateReferreelUI();
                    break;

                case MailType.MESSAGE:
                    this.UpdateMessageUI();
                    break;

                case MailType.BASE_ASSAULT_DEFENDED:
                    this.UpdateBaseAssaultDefendedUI();
                    break;

                case MailType.DAILY_REWARD:
                case MailType.ALLY_COMPETITION_REWARD:
                case MailType.ACHIEVEMENT_RANK_REWARD:
                    this.UpdateRewardUI();
                    break;
                case MailType.FUEL_GIFT:
                    this.UpdateFuelGiftUI();
                    break;
            }
            // Reward visibility depends only on the mail type, not on the amounts, so a rewarded
            // type with no positive attachments passes an empty list to the rewards controller.
            bool hasRewards = MailTypeHelper.HasRewards(this.mail.type);
			this.UIView.ShowElement(Mail2DUIElement.grp_rewards, hasRewards);
			if (hasRewards)
			{
				this.UpdateRewards();
			}
		}

		private void UpdateBaseAssaultDefendedUI()
		{
			this.UIView.SetLabel(Mail2DUIElement.lbl_msg, this.GetElement(0));
			this.UIView.SetLabel(Mail2DUIElement.lbl_btn_ok, LocalizedString.BTN_OK);
		}

		private void UpdateMessageUI()
		{
			this.UIView.SetLabel(Mail2DUIElement.lbl_sender, this.mail.sender);
			this.UIView.SetLabel(Mail2DUIElement.lbl_msg, this.mail.message);
			this.UIView.SetLabel(Mail2DUIElement.lbl_btn_ok, LocalizedString.BTN_REMOVE);
		}

		private void UpdateReferreelUI()
		{
            this.UIView.SetLabel(Mail2DUIElement.lbl_btn_ok, LocalizedString.BTN_ACCEPT);
		}

		private void UpdateReferralUI()
		{
			this.UIView.SetLabel(Mail2DUIElement.lbl_msg, this.GetElement(0));
			this.UIView.SetLabel(Mail2DUIElement.lbl_msg_2, this.GetElement(1));
            this.UIView.SetLabel(Mail2DUIElement.lbl_btn_ok, LocalizedString.BTN_ACCEPT);
		}
		private void UpdateBaseAssaultedUI()
		{
			this.UIView.SetLabel(Mail2DUIElement.lbl_msg, this.GetElement(0));
			this.UIView.SetLabel(Mail2DUIElement.lbl_reward, this.GetElement(1));
			this.UIView.SetLabel(Mail2DUIElement.lbl_btn_ok, LocalizedString.BTN_OK);
        }
        private void UpdateGWRewardUI()
        {
            this.UIView.SetLabel(Mail2DUIElement.lbl_msg, this.GetElement(0));
            this.UIView.SetLabel(Mail2DUIElement.lbl_btn_ok, LocalizedString.BTN_ACCEPT);
        }
        private void UpdateBattleResultUI()
        {
            // The planet label receives the first two message elements together in one call.
            this.UIView.SetLabel(Mail2DUIElement.lbl_msg_planet, this.GetElement(0), this.GetElement(1));
            this.UIView.SetLabel(Mail2DUIElement.lbl_btn_ok, LocalizedString.BTN_ACCEPT);
        }

        private void UpdateRewardUI()
		{
			this.UIView.SetLabel(Mail2DUIElement.lbl_msg, this.GetElement(0));
            this.UIView.SetLabel(Mail2DUIElement.lbl_btn_ok, LocalizedString.BTN_ACCEPT);
		}

        private void UpdateFuelGiftUI()
        {
            // Fuel gifts show the sender name in the message label.
            this.UIView.SetLabel(Mail2DUIElement.lbl_msg, this.mail.sender);
            this.UIView.SetLabel(Mail2DUIElement.lbl_btn_ok, LocalizedString.BTN_ACCEPT);
        }

        /// <summary>
        /// Builds one RewardData per positive attachment in a fixed order: the credits amount
        /// first, then diamonds, fuel and the four token kinds; zero or negative amounts are
        /// skipped. For example, 100 credits and 5 fuel with nothing else yields a two-entry list.
        /// </summary>
        private void UpdateRewards()
        {
            List<RewardData> rewards = new List<RewardData>();
            if (this.mail.creditsAttached > 0)
            {
                rewards.Add(new RewardData
                {
                    amount = this.mail.creditsAttached
				});
            }
			if (this.mail.diamondsAttached > 0)
			{
				rewards.Add(new RewardData
				{
					type = RewardType.DIAMONDS,
					amount = this.mail.diamondsAttached
				});
			}
			if (this.mail.fuelAttached > 0)
			{
				rewards.Add(new RewardData
				{
					type = RewardType.FUEL,
					amount = this.mail.fuelAttached
				});
			}
			if (this.mail.smallTokensAttached > 0)
			{
				rewards.Add(new RewardData
				{
					type = RewardType.SMALL_TOKENS,
					amount = this.mail.smallTokensAttached
				});
			}
			if (this.mail.largeTokensAttached > 0)
			{
				rewards.Add(new RewardData
				{
					type = RewardType.LARGE_TOKENS,
					amount = this.mail.largeTokensAttached
				});
			}
			if (this.mail.rareTokensAttached > 0)
			{
				rewards.Add(new RewardData
				{
					type = RewardType.RARE_TOKENS,
					amount = this.mail.rareTokensAttached
				});
			}
			if (this.mail.ultraTokensAttached > 0)
			{
				rewards.Add(new RewardData
				{
					type = RewardType.ULTRA_RARE_TOKENS,
					amount = this.mail.ultraTokensAttached
				});
			}
			this.rewardsController.SetData(rewards);
		}

		/// <summary>
		/// Returns the placeholder "--" when the index runs past the derived elements, so a short
		/// message does not throw; with two elements, GetElement(2) yields "--".
		/// </summary>
		private string GetElement(int index)
		{
			if (index >= this.messageElements.Length)
			{
				return "--";
			}
			return this.messageElements[index];
		}
	}
}
