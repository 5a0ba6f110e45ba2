/*
 * Draws one row of an ally list: name, mech and ship counts, time since last online, avatar and
 * galaxy war details. The owning panel sets allyViewType and then calls SetAllyInfo, which stores
 * the data and refreshes the row. OnEnabled wires the buttons and refreshes again, so whichever of
 * the two happens last does the render. Accept, decline, cancel, challenge and join send requests
 * through AlliesService for the stored player id. Details is handed back to the owner through
 * OnDetailsClicked.
 */
using Toolbox;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using UI.View;
using UnityEngine;
using System;
using MilaDex.Toolbox.Util;
using Mech.GameData;
using Mech.Model.Allies;
using Mech.Model.Galaxy;
using Mech.Util;

namespace Mech.UI.Views.DynamicViews
{
    public class AllyViewDynamicController : DynamicViewController
    {
        /// <summary>
        /// Decides which actions a row offers: ALLY shows details and challenge, PENDING shows
        /// cancel, and REQUEST shows accept and decline.
        /// </summary>
        public enum AllyViewType
        {
            ALLY,
            PENDING,
            REQUEST,
        }

        [Inject]
        private AlliesService AlliesService;

        /// <summary>
        /// Must be set before SetAllyInfo, because the refresh that call triggers reads it to pick
        /// the visible buttons.
        /// </summary>
        public AllyViewType allyViewType;
        private AllyInfo allyInfo;

        /// <summary>
        /// Raised with this row's ally data when details is pressed; if nothing is subscribed the
        /// press does nothing.
        /// </summary>
        public Action<AllyInfo> OnDetailsClicked;

        public override string ViewFilePath
        {
            get { return "MainMenu/AllyEntry"; }
        }

        protected override void OnEnabled()
        {
            UIView.SetButtonHandler(Ally2DUIElement.btn_accept, a => OnAcceptClicked());
            UIView.SetButtonHandler(Ally2DUIElement.btn_decline, a => OnRefuseClicked());
            UIView.SetButtonHandler(Ally2DUIElement.btn_cancel, a => OnCancelClicked());
            UIView.SetButtonHandler(Ally2DUIElement.btn_challenge, a => OnChallengeClicked());
            UIView.SetButtonHandler(Ally2DUIElement.btn_details, a => OnViewDetailClicked());
            UIView.SetButtonHandler(Ally2DUIElement.btn_join, a => OnJoinGalaxyWarClicked());

            UpdateUI();
        }

        private void OnAcceptClicked()
        {
            AlliesService.SendAllyInvitationResponse(allyInfo.playerOid, true);
        }

        private void OnRefuseClicked()
        {
            AlliesService.SendAllyInvitationResponse(allyInfo.playerOid, false);
        }

        private void OnCancelClicked()
        {
            AlliesService.SendAllyInvitationCancel(allyInfo.playerOid);
        }

        private void OnChallengeClicked()
        {
            AlliesService.SendAllyChallenge(allyInfo.playerOid);
        }

        private void OnViewDetailClicked()
        {
            if (OnDetailsClicked != null)
            {
                OnDetailsClicked(allyInfo);
            }
        }

        private void OnJoinGalaxyWarClicked()
        {
            AlliesService.SendJoinGalaxyRequest(allyInfo.playerOid);
        }

        public void UpdateUI()
        {
            // SetAllyInfo can run before the view exists, and OnEnabled can run before data
            // arrives, so either call may find nothing to draw yet.
            if (UIView == null || allyInfo == null)
            {
                return;
            }

            // A galaxyId of zero or below means the ally is in no galaxy, so the whole galaxy
            // group is hidden and its contents are not updated.
            UIView.ShowElement(Ally2DUIElement.grp_galaxy, allyInfo.galaxyId > 0);

            if (allyInfo.galaxyId > 0)
            {
                UIView.SetLabel(Ally2DUIElement.lbl_galaxy_id , allyInfo.galaxyId);

                UIView.SetSprite(Ally2DUIElement.sprite_faction_icon, allyInfo.galaxyWarSide.GetFactionIcon());
                // Remaining join penalty is the end time minus current server time; for example,
                // end 1000 and now 400 leave 600, which is positive, so the penalty counts as
                // active.
                long gwJoinPenalty = GameContainer.Player.GalacticWar.JoinPenaltyEndTime - DateUtil.ServerTime.GetServerTime();
                bool hasJoinPenalty = gwJoinPenalty > 0;
                bool isCurrentGalaxy = allyInfo.galaxyId == GameContainer.Player.GalacticWar.GalaxyWarId;
                // The penalty countdown and the join button only appear for a galaxy other than
                // the player's current one, and join shows only while no penalty is running.
                UIView.ShowElement(Ally2DUIElement.lbl_gw_join_penalty, hasJoinPenalty && !isCurrentGalaxy);
                UIView.SetLabel(Ally2DUIElement.lbl_gw_join_penalty, StringUtil.FormatDHMS(gwJoinPenalty, false));
                UIView.ShowElement(Ally2DUIElement.btn_join, !hasJoinPenalty && !isCurrentGalaxy);
            }

            UIView.ShowElement(Ally2DUIElement.btn_details, allyViewType == AllyViewType.ALLY);
            UIView.ShowElement(Ally2DUIElement.btn_challenge, allyViewType == AllyViewType.ALLY);
            UIView.ShowElement(Ally2DUIElement.btn_cancel, allyViewType == AllyViewType.PENDING);
            UIView.ShowElement(Ally2DUIElement.btn_accept, allyViewType == AllyViewType.REQUEST);
            UIView.ShowElement(Ally2DUIElement.btn_decline, allyViewType == AllyViewType.REQUEST);

            UIView.SetLabel(Ally2DUIElement.lbl_ally_name, allyInfo.playerName);
            UIView.SetValue(Ally2DUIElement.lbl_mech_cnt, allyInfo.mechs);
            UIView.SetValue(Ally2DUIElement.lbl_ship_cnt, allyInfo.ships);
            UIView.SetLabel(Ally2DUIElement.lbl_last_login_status, GetLastLoginInfo());

			// When no avatar URL comes back, the texture element is left as it was.
			string avatarURL = allyInfo.FacebookUserInfo.FacebookAvatar(180);
            if (avatarURL != null)
            {
				UIView.SetTexture(Ally2DUIElement.texture_ally_details_avatar, avatarURL);
            }
		}

        private string GetLastLoginInfo()
        {
            // Time elapsed since the ally was last online, measured against server time and
            // formatted as days, hours, minutes and seconds.
            long timeSinceLastLogin = DateUtil.ServerTime.GetServerTime() - allyInfo.lastOnlineTime;
            return StringUtil.FormatDHMS(timeSinceLastLogin, false);
        }

        /// <summary>
        /// Called by the panel right after it sets allyViewType.
        /// </summary>
        internal void SetAllyInfo(AllyInfo allyInfo)
        {
            this.allyInfo = allyInfo;
            UpdateUI();
        }
    }
}
