/*
 * Watches the server connection every frame by comparing a cached connected flag with
 * Connection.Connected, reacting only to changes. On a drop it disconnects, runs the packets
 * already received, shows the disconnection popup and, unless the account is in use or
 * reconnection is blocked, starts a retry coroutine. That coroutine calls ConnectToLastEndPoint
 * once a second until it is connected, paused or blocked. An application pause disconnects on
 * purpose, and resume goes through the same popup and retry path.
 */
using System.Collections;
using UnityEngine;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Unity;
using Mech.UI.Popup;

namespace Mech.Network
{
    /**
     * This class check for disconnection, displays disconnection popup after it detects the disconnection.
     * 
     * #ReconnectionKeeperLoop, main loop which is called at each frame. Detects connection and disconnection.
     * #DetectDisconnection, use in the loop to detect if just connected or disconnected
     * #OnDisconnected, what happen after disconnected (this is also where popup gets display)
     * #TryReconnect, after: .5 second, reconnect until either succeed or reconnection gets blocked.
     * #JustDisconnected, just disconnected.
     * #JustConnected, just connected.
     * */
    public class ReconnectionController : InitializeDependency
    {

        [Inject]
        Connection Connection;
        [Inject]
        MechPopupService popupService;
        [Inject]
        ServerConnectionService serverConnectionService;
        [Inject]
        PacketReceivedService packetReceivedService;
        [Inject]
        MonoBehaviourWrapper monoBehaviourWrapper;

        private bool initialized;
        private bool connected;
        private bool paused;
        
        public void Initialize()
        {
            monoBehaviourWrapper.OnApplicationPausedEvent += OnApplicationPause;

            monoBehaviourWrapper.StartCoroutine(ReconnectionKeeperLoop());
            // Restarts retries when blocking is lifted, but only while still disconnected; any
            // earlier retry loop ended when blocking began.
            serverConnectionService.OnReconnectionUnblocked += () =>
            {
                if (!Connection.Connected)
                {
                    ServerShutdownState.IsInShutdown = false;
                    monoBehaviourWrapper.StartCoroutine(TryReconnect());
                }
            };
        }

        private void OnApplicationPause(bool paused)
        {  
            // initialized is set only after the first detected connection, so pause events before
            // that are ignored.
            if(!initialized)
            {
                return;
            }

            // Stored first so the per-frame detection and any retry loop stop while paused.
            this.paused = paused;
            if(paused && connected)
            {

                Debug.Log("Game paused. Disconnecting from server");
                // Cleared before Disconnect so the loop, once resumed, does not see a
                // just-disconnected change and run the drop path a second time.
                connected = false;
                Connection.Disconnect();
            }
            else
            {
                Debug.Log("Game resumed, reconnecting");

                // Also reached when pausing while already disconnected; the retry started then
                // waits 0.5 s and its loop ends at once because paused is true.
                OnDisconnected();
            }
        }

        private IEnumerator ReconnectionKeeperLoop()
        {
            while(true)
            {
                DetectDisconnection();
                // Yielding 0 resumes the loop on the next frame.
                yield return 0;
            }
        }

        private void DetectDisconnection()
        {
            if(!paused)
            {
                if (JustConnected())
                {
                    initialized = true;
                    connected = true;
                }

                if (JustDisconnected())
                {
                    connected = false;
                    Connection.Disconnect();
                    Debug.Log("Detected disconnection step 1 running packets");
                    // Packets that arrived before the drop are run before the popup and any retry.
                    packetReceivedService.ExecuteReceivedPacketTask();
                    Debug.Log("Detected disconnection step 2, checking for reconnection.");
                    OnDisconnected();
                }
            }
        }

        private void OnDisconnected()
        {
            popupService.DisplayDisconnectionPopup();

            // Account in use takes precedence: the popup is still shown, but no retry is started.
            if (serverConnectionService.AccountInUse)
            {
                Debug.LogWarning("Account is in use, won't reconnect.");
            }
            else if (!serverConnectionService.ReconnectionBlocked)
            {
                ServerShutdownState.IsInShutdown = false;
                monoBehaviourWrapper.StartCoroutine(TryReconnect());
            }
            else
            {
                Debug.Log("Reconnection is blocked!!");
            }
        }

        private IEnumerator TryReconnect()
        {
            yield return new WaitForSeconds(0.5f);
            while(!Connection.Connected && !paused && !serverConnectionService.ReconnectionBlocked)
            {
                // Skips starting a new attempt while one is still connecting; the check repeats
                // every second.
                if(!Connection.Connecting)
                {
                    Connection.ConnectToLastEndPoint();
                }
                yield return new WaitForSeconds(1);
            }
        }

        private bool JustDisconnected()
        {
            return connected && !Connection.Connected;
        }

        private bool JustConnected()
        {
            return !connected && Connection.Connected;
        }
        
    }
}
