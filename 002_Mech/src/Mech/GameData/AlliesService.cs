/*
 * Keeps the player's ally data in sync with the server and sends ally-related requests.
 * SM_ALLIES_INFO replaces the whole PlayerAllies state. SM_ALLIES_ADD and SM_ALLIES_REM change one
 * of its three collections (allies, invitations sent, invitations received), each keyed by player
 * oid, and then raise GlobalEventDispatcher.AlliesChanged with the affected type. Response packets
 * only show popups. The Send methods build client packets on the injected Connection, and several
 * of them also log analytics events.
 */
using System;
using Mech.Analytics;
using Mech.Model.Allies;
using Mech.Network.Packets;
using Mech.UI.Localization;
using Mech.UI.Popup;
using ToolboxScripts.UI;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;

namespace Mech.GameData
{
    public class AlliesService
    {
        [Inject]
        private GlobalEventDispatcher ged;

        [Inject]
        private Connection connection;

        [Inject]
        private MechPopupService popupService;

        [Inject]
        private MechAnalyticsService mechAnalyticsService;

        #region Packet listeners
        [PacketListener]
        private void On_SM_ALLIES_INFO(SM_ALLIES_INFO packet)
        {
            // Full resync: the three collections are cleared and refilled from the packet, and no
            // AlliesChanged event is raised here.
            PlayerAllies playerAllies = GameContainer.Player.PlayerAllies;
            playerAllies.Clear();
            foreach (AllyInfoPacketData allyInfo in packet.allies)
            {
                AllyInfo info = new AllyInfo(allyInfo);
                // Assignment by key, so an oid that appears twice keeps the last entry.
                playerAllies.Allies[info.playerOid] = info;
            }
            foreach (AllyInfoPacketData allyInfo in packet.requestSent)
            {
                AllyInfo info = new AllyInfo(allyInfo);
                playerAllies.AlliesSent[info.playerOid] = info;
            }
            foreach (AllyInfoPacketData allyInfo in packet.requestReceived)
            {
                AllyInfo info = new AllyInfo(allyInfo);
                playerAllies.AlliesReceived[info.playerOid] = info;
            }
        }

        [PacketListener]
        private void On_SM_ALLY_INVITE_RESPONSE(SM_ALLY_INVITE_RESPONSE packet)
        {
            var gameStateInfo = GameContainer.GameStateInfo;
            // With no inviter name stored, the response belongs to an invite sent from this client
            // and is shown to the player.
            if(gameStateInfo.InviterUserName == null)
            {
                if (packet.response != AllyInviteResponse.SUCCESS)
                {
                    popupService.DisplayErrorPopupController("Error while inviting ally " + packet.response, null);
                }
                else
                {
                    popupService.DisplayInformationPoup(new LocalizedMessage(LocalizedString.ALLIES_INVITATION_SENT), true);
                }
            }
            else
            {
                // With an inviter name stored, the response is not shown; the name is reset so
                // that the next response is shown again.
                gameStateInfo.InviterUserName = null;
            }
        }

        [PacketListener]
        private void On_SM_ALLIES_ADD(SM_ALLIES_ADD packet)
        {
            PlayerAllies playerAllies = GameContainer.Player.PlayerAllies;
            // The AllyInfo is built before the switch, from the packet's ally data.
            AllyInfo info = new AllyInfo(packet.ally);
            switch (packet.type)
            {
                case AlliesType.ALLIED:
                    // Assignment by key, so an existing entry for the same player is replaced, not
                    // duplicated.
                    playerAllies.Allies[info.playerOid] = info;
                    break;
                case AlliesType.SENT_INVITATION:
                    playerAllies.AlliesSent[info.playerOid] = info;
                    break;
                case AlliesType.RECEIVED_INVITATION:
                    playerAllies.AlliesReceived[info.playerOid] = info;
                    break;
                default:
                    // An unknown type throws before AlliesChanged, so listeners are not notified.
                    throw new ArgumentOutOfRangeException();
            }
            ged.AlliesChanged(packet.type);
        }

        [PacketListener]
        private void On_SM_ALLIES_REM(SM_ALLIES_REM packet)
        {
            PlayerAllies playerAllies = GameContainer.Player.PlayerAllies;
            switch (packet.type)
            {
                case AlliesType.ALLIED:
                    playerAllies.Allies.Remove(packet.playerOid);
                    break;
                case AlliesType.SENT_INVITATION:
                    playerAllies.AlliesSent.Remove(packet.playerOid);
                    break;
                case AlliesType.RECEIVED_INVITATION:
                    playerAllies.AlliesReceived.Remove(packet.playerOid);
                    break;
                default:
                    // As in On_SM_ALLIES_ADD, an unknown type throws before AlliesChanged is
                    // raised.
                    throw new ArgumentOutOfRangeException();
            }
            ged.AlliesChanged(packet.type);
        }

        [PacketListener]
        private void On_SM_JOIN_ALLY_GALACTIC_WAR(SM_JOIN_ALLY_GALACTIC_WAR packet)
        {
            // Only failures produce feedback; an OK result is not handled here.
            if (packet.result != Mech.Model.Galaxy.AllyJoinGalacticWarResult.OK)
            {
                popupService.DisplayErrorPopupController("Error while joining ally galactic war " + packet.result, null);
            }
        }

        #endregion

        internal void SendAllyRemove(long playerOid)
        {
            connection.SendPacket(new CM_ALLY_REMOVE {allyOid = playerOid});
            // The analytics call is made right after the packet is queued, without waiting for a
            // server reply.
            mechAnalyticsService.LogInviteAlly();
        }

        internal void SendAllyInvitation(string allyName)
        {
            connection.SendPacket(new CM_ALLY_INVITE_REQUEST
            {
                userName = allyName
            });

            mechAnalyticsService.LogInviteAlly();
        }

        internal void SendAllyInvitationCancel(long playerOid)
        {
            connection.SendPacket(new CM_ALLY_INVITE_CANCEL
            {
                requestedOid = playerOid
            });
        }

        internal void SendAllyInvitationResponse(long playerOid, bool accept)
        {
            connection.SendPacket(new CM_ALLY_INVITE_RESPONSE
            {
                requestorOid = playerOid,
                accept = accept
            });

            // The analytics event matches the choice that was sent: accept or deny.
            if (accept)
            {
                mechAnalyticsService.LogAcceptedPendingFriendRequest();
            } else
            {
                mechAnalyticsService.LogDenyPendingFriendRequest();
            }
        }

        internal void SendDetailedPlayerInfoRequest(long playerOid)
        {
            connection.SendPacket(new CM_DETAILED_OTHER_PLAYER_INFO
            {
                playerOid = playerOid
            });
        }

        internal void SendJoinGalaxyRequest(long playerOid)
        {
            // The flag is set before sending, so it is already true when the server's answer
            // arrives.
            GameContainer.Player.JoinGalacticWarRequested = true;
            connection.SendPacket(new CM_JOIN_ALLY_GALACTIC_WAR
            {
                playerOid = playerOid
            });
        }

        /// <summary>
        /// Sends a friendly battle request marked as an ally competition, using the selected ship's
        /// ShipUniqueId.
        /// </summary>
        public void SendAllyChallenge(long playerOid)
        {
            connection.SendPacket(
                new CM_REQUEST_FRIENDLY_BATTLE
                {
                    allyCompetition = true,
                    enemyPlayerOid = playerOid,
                    shipOid = GameContainer.Player.SelectedShip.ShipUniqueId
                }
            );
        }
    }
}
