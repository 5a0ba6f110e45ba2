/*
 * Creates the Player from the first player info packet and refreshes it on each later one. Oid,
 * last building check time and referral count are set only when the player is created, while name,
 * token balances, diamonds, ranking, win streak, friend points, Facebook info and consecutive
 * logins are written every time. PlayerChanged is raised only on refreshes, not on the first
 * creation.
 */
using Mech.Model.Player;
using Toolbox.Network.Packets;
using Mech.Network.Packets;

using Toolbox.Network;
using Mech.SceneControllers;
using Toolbox.DependencyInjection;
using Mech.Facebook;

namespace Mech.GameData.Manager {
    public class PlayerDataManager  {
        [Inject]
        private GlobalEventDispatcher ged;
        [Inject]
        private PlayerProfileService playerProfileService;
        [Inject]
        private FacebookService facebookService;
        
        [PacketListener]
        private void OnReceivedPlayerInfo(PlayerInfoPacket playerInfoPacket) {
            // Captured before the player might be created below, so it tells a first packet apart
            // from a refresh.
            bool preInitialized = GameContainer.Player != null;

            // These three fields are set only here, so later packets never change them.
            if (GameContainer.Player == null) {
                GameContainer.Player = new Player();
                GameContainer.Player.PlayerOid = playerInfoPacket.playerOid;
                GameContainer.Player.LastBuildingCheckTime = playerInfoPacket.lastLoginTime;
                GameContainer.Player.ReferralsCount = playerInfoPacket.referalsCount;
            }
            GameContainer.CurrentProfile.UserId = playerInfoPacket.userName;
            GameContainer.Player.PlayerName = playerInfoPacket.name;

            GameContainer.Player.SmallTokens = playerInfoPacket.smallTokens;
            GameContainer.Player.LargeTokens = playerInfoPacket.largeTokens;
            GameContainer.Player.RareTokens = playerInfoPacket.rareTokens;
            GameContainer.Player.UltraTokens = playerInfoPacket.ultraTokens;
            GameContainer.Player.Diamonds = playerInfoPacket.diamonds;
            GameContainer.Player.RankingPoints = playerInfoPacket.rankingPoints;
            GameContainer.Player.Rank = playerInfoPacket.rank;
			GameContainer.Player.WinStreak = playerInfoPacket.winstreak;
            GameContainer.Player.FriendPoints = playerInfoPacket.friendPoints;
            // A new FacebookUserInfo replaces the old one on every packet.
            GameContainer.Player.FacebookUserInfo = new FacebookUserInfo(playerInfoPacket.facebookUserId);
            GameContainer.Player.ConsecutiveLogins = playerInfoPacket.consecutiveLogins;
            // Every packet with a positive facebookUserId, refreshes included, starts a Facebook
            // login.
            if (playerInfoPacket.facebookUserId > 0) {
                facebookService.LoginFacebook();
            }
            if (preInitialized) {
                ged.PlayerChanged();
            }
        }
    }
}
