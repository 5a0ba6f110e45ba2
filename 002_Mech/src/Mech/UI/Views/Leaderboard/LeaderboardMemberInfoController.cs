/*
 * Shows one leaderboard row: player name, faction points and icon, Facebook avatar and rank, plus
 * a button that starts a friendly battle against that player. SetRankingInfo must be called before
 * the row is enabled, because OnEnabled reads the stored ranking and the FacebookUserInfo built
 * from it. The battle button handler also calls the callback given through
 * SetOnBattleClickedCallback.
 */
using System;
using Mech.Facebook;
using Mech.GameData;
using Mech.Model.Galaxy;
using Mech.Network.Packets;
using Toolbox.DependencyInjection;
using UI.View;
using UnityEngine;


namespace Mech.UI.Views.Leaderboard
{
    public class LeaderboardMemberInfoController : DynamicViewController
    {
        /// <summary>
        /// Ranks 1 to 3 use the yellow rank label; rank 4 and above use the white one.
        /// </summary>
        private const int MAX_YELLOW_TEXT_RANK = 3;

        [Inject]
        private LeaderboardService leaderboardService;

        private RankingInfo rankingInfo;
        private FacebookUserInfo fbUserInfo;

        private Action battleClickedCallback;

        /// <summary>
        /// Public so that the list's sort rule can order rows by it.
        /// </summary>
        public int Rank;

        public override string ViewFilePath
        {
            get
            {
                return "LeaderBoard/LeaderboardMemberInfo";
            }
        }

        public void SetRankingInfo(RankingInfo rankingInfo, int rank)
        {
            this.rankingInfo = rankingInfo;
            fbUserInfo = new FacebookUserInfo(rankingInfo.facebookUserId);
            Rank = rank;
        }

        public void SetOnBattleClickedCallback(Action battleClickedCallback)
        {
            this.battleClickedCallback = battleClickedCallback;
        }

        protected override void OnEnabled()
        {
            Debug.Log("Enabling lb member info controller! : " + (rankingInfo == null));
            UIView.SetLabel(LeaderboardMemberViewElement.lbl_name, rankingInfo.playerName);
            UIView.SetLabel(LeaderboardMemberViewElement.lbl_faction_points, rankingInfo.points);
            UIView.SetSprite(LeaderboardMemberViewElement.sprite_faction_icon, FactionMethods.GetFactionIcon(rankingInfo.side));
            // The battle button appears only on rows for other players, never on the local
            // player's own row.
            UIView.ShowElement(LeaderboardMemberViewElement.btn_battle, rankingInfo.playerOid != GameContainer.Player.PlayerOid);

            // Sends the friendly battle request for this row's player, then runs the caller's
            // callback.
            UIView.SetButtonHandler(LeaderboardMemberViewElement.btn_battle, (UIElement obj) => { leaderboardService.FriendlyBattle(rankingInfo.playerOid); battleClickedCallback.Invoke(); });

            // The avatar texture is set only when a URL comes back for the requested size of 150;
            // otherwise the element keeps whatever texture it already had.
            string avatarUrl = fbUserInfo.FacebookAvatar(150);
            if (avatarUrl != null)
            {
                UIView.SetTexture(LeaderboardMemberViewElement.texture_your_avatar, avatarUrl);
            }
            // Exactly one of the two rank labels stays active. Rank 3 fills the yellow label and
            // hides the white one; rank 4 fills the white label and hides the yellow one.
            if (Rank > MAX_YELLOW_TEXT_RANK)
            {
                UIView.SetLabel(LeaderboardMemberViewElement.lbl_rank_white, Rank);
                UIView.SetElementActive(LeaderboardMemberViewElement.lbl_rank_yellow, false);
            }
            else
            {
                UIView.SetLabel(LeaderboardMemberViewElement.lbl_rank_yellow, Rank);
                UIView.SetElementActive(LeaderboardMemberViewElement.lbl_rank_white, false);
            }
        }
    }
}
