/*
 * Connects the client to the game server and runs the login handshake, choosing the address and
 * port from the configured build type. After Connect, the server's SM_INIT reaches
 * OnConnectionInitialized. That method checks the client version, syncs server time, sends the
 * stored credentials when the current profile has them, and raises the connected event. Auth and
 * account-creation replies come back through the other packet listeners and are passed on to the
 * global event dispatcher. Failure and close packets set the shared ReconnectionBlocked,
 * TempReconnectionBlock and account-in-use flags, which only a successful SM_INIT or a timed
 * unblock clears.
 */
using MilaDex.Toolbox.Util;
using Mech.Analytics;
using Mech.GameData;
using Mech.GameState.UpdateHandlers;
using Mech.Network.Packets;
using Mech.UI.Popup;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.UI;
using Toolbox.Util;
using ToolboxScripts.UI;
using UnityEngine;

namespace Mech.Network
{
    public class ServerConnectionService
    {
        /// <summary>
        /// Ten seconds, used only when the server closes the connection for a restart, so that
        /// block lifts by itself.
        /// </summary>
        private const long RECONNECTION_DELAY_ON_SERVER_RESTART = 10000L;

        [Inject]
        private Connection Connection;
        [Inject]
        private PacketFactory PacketFactory;

        [Inject]
        private MechGuiService mechGuiService;
        [Inject]
        private PlayerProfileService playerProfileService;
        [Inject]
        private GlobalEventDispatcher ged;
        [Inject]
        private MechAnalyticsService mechAnalyticsService;
        [Inject]
        private TaskManager taskManager;
        [Inject]
        private AlliesService alliesService;
        [Inject]
        private ForceClientUpdateService forceClientUpdateService;
        [Inject]
        private MechPopupService mechPopupService;

        /// <summary>
        /// Set when another login takes over the account, cleared by the next successful SM_INIT,
        /// and read through AccountInUse.
        /// </summary>
        private bool accInUse;
        private bool hasConnectedOnce;
        /// <summary>
        /// Set by BlockReconnection and cleared by a successful SM_INIT or, for timed blocks, by
        /// the scheduled task; nothing in this class reads it.
        /// </summary>
        public bool ReconnectionBlocked { get; private set; }
        public bool TempReconnectionBlock { get; private set; }
        /// <summary>
        /// Invoked only when a timed block expires, not when SM_INIT clears a block.
        /// </summary>
        public Action OnReconnectionUnblocked;
        /// <summary>
        /// Resolved once by GetRemoteIP and reused for every later connect and every new profile,
        /// so config changes after the first call are not seen.
        /// </summary>
        IPAddress cachedIpAddress;

        public bool AccountInUse
        {
            get { return this.accInUse; }
        }

        /// <summary>
        /// Zero or less, including the default -1, makes the block last until the next successful
        /// SM_INIT. A positive value also schedules its removal after that many milliseconds, for
        /// example 10000 on a server restart. A call made while already blocked does nothing, so a
        /// running block is neither extended nor changed between timed and untimed.
        /// </summary>
        public void BlockReconnection(long blockTimeInMs = -1)
        {
            if (!ReconnectionBlocked)
            {
                ReconnectionBlocked = true;
                TempReconnectionBlock = blockTimeInMs > 0;
                if (TempReconnectionBlock)
                {
                    taskManager.AddTask(() =>
                    {
                        ReconnectionBlocked = false;
                        TempReconnectionBlock = false;
                        if (OnReconnectionUnblocked != null)
                            OnReconnectionUnblocked();
                    }, blockTimeInMs);
                }
            }
        }

        public void SetAccountInUse()
        {
            accInUse = true;
        }

        public void Connect()
        {
            // Deferred until the container is initialized because address and port come from
            // GameContainer.Config; the shutdown flag is reset just before each attempt.
            GameContainer.ExecuteWhenInitialized(() =>
            {
                ServerShutdownState.IsInShutdown = false;
                Connection.Connect(GetRemoteIP(), GetServerPort());
            });
        }



        /// <summary>
        /// EDITOR and any unlisted build type use the editor server info, the same mapping as
        /// CreateIpAddress.
        /// </summary>
        private int GetServerPort() {
            switch(GameContainer.Config.BuildType) {
                case BuildType.EDITOR:
                default:
                    return GameContainer.Config.EditorServerInfo.ServerPort;
                case BuildType.DEV:
                    return GameContainer.Config.DevServerInfo.ServerPort;
                case BuildType.TEST:
                    return GameContainer.Config.TestServerInfo.ServerPort;
                case BuildType.PROD:
                    return GameContainer.Config.LiveServerInfo.ServerPort;
            }
        }

        /// <summary>
        /// Platform, auth method and tokens come from shared game state, so only the id and
        /// password vary; OnConnectionInitialized calls this with the stored profile.
        /// </summary>
        public void SendAuth(string uniqueId, string pwd)
        {
            Packet authPkt = new CM_AUTH()
            {
                timezoneGMT = GetGmtTimezone(),
                networkPlatform = GameContainer.Config.NetworkPlatform,
                authMethod = GameContainer.GameStateInfo.AuthenticationMethod,
                KongregateUserId = GameContainer.GameStateInfo.KongregateUserId,
                authenticationToken = GameContainer.GameStateInfo.AuthToken,
                uniqueIdentifier = uniqueId,
                password = pwd
            };

            Connection.SendPacket(authPkt);
        }

        public void SendAccCreation(string playerName, string referralsIdentifier)
        {
            // Logs only whether a referral id was given, with a non-empty string counting as yes;
            // the reply arrives in OnReceiveNewAccInfo.
            mechAnalyticsService.LogCreateNewAccount(!string.IsNullOrEmpty(referralsIdentifier));

            Packet createPkt = new CM_CREATE_ACC()
            {
                timezoneGMT = GetGmtTimezone(),
                networkPlatform = GameContainer.Config.NetworkPlatform,
                authMethod = GameContainer.GameStateInfo.AuthenticationMethod,
                KongregateUserId = GameContainer.GameStateInfo.KongregateUserId,
                authenticationToken = GameContainer.GameStateInfo.AuthToken,
                playerName = playerName,
                referralsIdentifier = referralsIdentifier
            };
            Connection.SendPacket(createPkt);
        }

        [PacketListener]
        private void OnConnectionInitialized(SM_INIT packet)
        {
            // Versions are joined with no separator, so [3, 4] logs as "34".
            string supportedVersionsStr = string.Join(string.Empty, new List<int>(packet.supportedVersions).ConvertAll(i => i.ToString()).ToArray());
            Debug.Log("Received Init Config Packet from Server! (Versions: " + supportedVersionsStr + ")");

            // When the version check fails it has already disconnected, so server time, auth and
            // the connected event are all skipped.
            if (ClientIsUpToDate(packet.supportedVersions))
            {
                DateUtil.ServerTime = new ServerTime(packet.serverTime);
                Debug.Log($"Received Init Request from server! Sending Network Platform: {GameContainer.Config.NetworkPlatform}");
                Debug.Log("Sending SM_AUTH from OnConnectionInitialized ???? " + string.IsNullOrEmpty(GameContainer.CurrentProfile.UserId));

                // Auto-auth needs both a non-empty user id and a non-null password; otherwise
                // nothing is sent here and the connected event still fires.
                if(!string.IsNullOrEmpty(GameContainer.CurrentProfile.UserId) && GameContainer.CurrentProfile.Password != null)
                {
                    Debug.Log("Sending SM_AUTH from OnConnectionInitialized");
                    SendAuth(GameContainer.CurrentProfile.UserId, GameContainer.CurrentProfile.Password);
                }


                // A successful init clears every block, untimed ones included, along with the
                // account-in-use flag.
                ReconnectionBlocked = false;
                TempReconnectionBlock = false;
                accInUse = false;
                ged.ConnectedToServer();
            }
        }

        /// <summary>
        /// Always true for EDITOR and DEV builds. For TEST and PROD, a client version missing from
        /// the server's list blocks reconnection with no time limit, disconnects and shows a popup.
        /// On mobile that is an error popup whose action runs ForceClientUpdate; elsewhere it is a
        /// blocking popup.
        /// </summary>
        private bool ClientIsUpToDate(int[] supportedVersions)
        {
            bool result = true;

            if (IsValidVersionCheckBuild())
            {
                if (!Array.Exists(supportedVersions, i => i == GameContainer.Config.ClientVersion))
                {
                    Debug.Log("Forcing client update. Current version :" + GameContainer.Config.ClientVersion);
                    // Blocking first means ReconnectionBlocked is already true when the disconnect
                    // happens.
                    BlockReconnection();
                    Connection.Disconnect();
                    if (PlatformUtil.IsMobilePlatform())
                        mechPopupService.DisplayErrorPopupController(new LocalizedMessage(UI.Localization.LocalizedString.LBL_CLIENT_OUT_OF_DATE), forceClientUpdateService.ForceClientUpdate);
                    else
                        mechPopupService.DisplayBlockingPopup(new LocalizedMessage(UI.Localization.LocalizedString.LBL_UPDATE_WEBPLAYERINFO));
                    result = false;
                }
            }

            return result;
        }

        private bool IsValidVersionCheckBuild()
        {
            BuildType buildType = GameContainer.Config.BuildType;
            return buildType == BuildType.TEST || buildType == BuildType.PROD;
        }

        [PacketListener]
        void ReceivedAuthResponse(SM_AUTH_RESPONSE authResponsePacket)
        {
            Debug.Log("Auth response: " + authResponsePacket.authResponse);
            // Each listed failure blocks reconnection with no time limit, while SUCCESS and any
            // unlisted value leave it alone; the response is forwarded in every case.
            switch (authResponsePacket.authResponse)
            {
                case AuthResponse.SUCCESS:
                    break;
                case AuthResponse.FAILED:
                case AuthResponse.ERROR_OCCURED:
                case AuthResponse.CLIENT_OUT_OF_DATE:
                case AuthResponse.FACEBOOK_AUTH_ERROR:
                case AuthResponse.KONGREGATE_AUTH_ERROR:
                case AuthResponse.NOT_HANDLED_AUTH_METHOD:
                    BlockReconnection();
                    break;
            }
            ged.AuthResponse(authResponsePacket.authResponse);
        }

        [PacketListener]
        private void On_SM_CONNECTION_CLOSED(SM_CONNECTION_CLOSED packet)
        {
            // A takeover by another login marks the account in use. Like every reason except
            // SERVER_RESTART, it blocks until the next successful init, while a restart gets the
            // 10-second timed block.
            if (packet.reason == ConnectionCloseReason.SOMEBODY_LOGGED_IN_ON_ACC)
                SetAccountInUse();
            if (packet.reason == ConnectionCloseReason.SERVER_RESTART)
                BlockReconnection(RECONNECTION_DELAY_ON_SERVER_RESTART);
            else
                BlockReconnection();
        }

        [PacketListener]
        private void OnGameInitialized(SM_GAME_INITIALIZED packet)
        {
            Connection.OnClientFullyLoaded();
        }

        [PacketListener]
        void OnReceiveNewAccInfo(SM_CREATE_ACC_RESPONSE smAccCreated)
        {
            // On success, the server-issued id and password become a new profile, stored with the
            // server IP as text and made current. A pending inviter name then gets an ally
            // invitation. The result is raised for every outcome.
            if (smAccCreated.result == AccountCreationResult.SUCCESS)
            {
                Debug.Log("New account created. (id: " + smAccCreated.uniqueIdentifier + ")");
                PlayerProfile newProfile = new PlayerProfile(smAccCreated.uniqueIdentifier, smAccCreated.password, GetRemoteIP().ToString());
                playerProfileService.AddProfile(newProfile);
                
                GameContainer.CurrentProfile = newProfile;

                if(GameContainer.GameStateInfo.InviterUserName != null)
                {
                    alliesService.SendAllyInvitation(GameContainer.GameStateInfo.InviterUserName);
                }
            }
            ged.AccountCreatedResponse(smAccCreated.result);
        }

        public IPAddress GetRemoteIP() {
            if(cachedIpAddress == null) {
                cachedIpAddress = CreateIpAddress();
            }
            return cachedIpAddress;
        }

        private IPAddress CreateIpAddress() {
            string serverName = null;
            switch(GameContainer.Config.BuildType) {
                case BuildType.EDITOR:
                default:
                    serverName = GameContainer.Config.EditorServerInfo.ServerAddress;
                    break;
                case BuildType.DEV:
                    serverName = GameContainer.Config.DevServerInfo.ServerAddress;
                    break;
                case BuildType.TEST:
                    serverName = GameContainer.Config.TestServerInfo.ServerAddress;
                    break;
                case BuildType.PROD:
                    serverName = GameContainer.Config.LiveServerInfo.ServerAddress;
                    break;
            }

            IPAddress ip;
            if (!IPAddress.TryParse(serverName, out ip))
            {
                var host = Dns.GetHostEntry(serverName);
                if (host.AddressList.Length == 0)
                {
                    ip = new IPAddress(new byte[] {127, 0, 0, 1});
                    Debug.LogError("Invalid Server Address, defaulting to 127.0.0.1");
                } else
                {
                    ip = host.AddressList[0];
                }
            }
            return ip;
        }

        private byte GetGmtTimezone()
        {
            // The offset is truncated toward zero to whole hours before the byte cast, so a +5:30
            // zone sends 5.
            return (byte)System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
        }
    }
}
