/*
 * Disables the whole GUI while a registered request packet waits for its server reply. The
 * constructor maps each request type to the response types that end the wait, and Initialize hooks
 * the packet-sent and disconnect events plus a per-tick check. Sending a mapped request disables
 * the GUI and records the time. A matching response, a disconnect or a timeout enables it again
 * and removes any waiting popup. Only one request is tracked at a time.
 */
using System;
using System.Collections.Generic;
using Mech.Network.Packets;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.UI;
using ToolboxScripts.UI;
using UnityEngine;

namespace Mech.UI
{
    public class RequestBasedUIBlocker : InitializeDependency
    {
        /// <summary>
        /// Seconds after blocking starts before the GUI is released even without a response.
        /// </summary>
        private const int TIME_OUT = 20; //in seconds
        /// <summary>
        /// Seconds of blocking before the waiting popup appears.
        /// </summary>
        private const int POPUP_TIME = 3; //in seconds

        [Inject]
        private Connection connection;
        [Inject]
        private MechGuiService guiService;
        [Inject]
        private GlobalEventDispatcher ged;
        [Inject]
        private MechPopupService popupService;

        /// <summary>
        /// Maps each request type to the set of response types, any one of which ends the block.
        /// </summary>
        private readonly Dictionary<Type, HashSet<Type>> blockingPackets = new Dictionary<Type, HashSet<Type>>();
        /// <summary>
        /// The request type being waited on, or null when the GUI is free; every other step checks
        /// this field first.
        /// </summary>
        private Type currentlyBlocking;
        private float blockStartTime;

        private BlockingPopupController popupController;

        public RequestBasedUIBlocker()
        {
            Register(typeof(CM_REQUEST_BATTLE), typeof(SM_REQUEST_BATTLE_RESPONSE));
            Register(typeof(CM_REQUEST_FRIENDLY_BATTLE), typeof(SM_REQUEST_BATTLE_RESPONSE));
            Register(typeof(CM_REQUEST_REVENGE_BATTLE), typeof(SM_REQUEST_BATTLE_RESPONSE));

            Register(typeof(CM_AUTH), typeof(SM_AUTH_RESPONSE));
            Register(typeof(CM_CREATE_ACC), typeof(SM_CREATE_ACC_RESPONSE));

            Register(typeof(CM_JOIN_GALACTIC_WAR), typeof(SM_GALACTIC_WAR_INFO));
            Register(typeof(CM_LAND_ON_PLANET), typeof(SM_REQUEST_BATTLE_RESPONSE));


            Register(typeof(CM_BUILD_GOLD_COLLECTOR), typeof(SM_BUILD_RESULT));
            Register(typeof(CM_BUILD_GOLD_STORAGE), typeof(SM_BUILD_RESULT));
            Register(typeof(CM_BUILD_SHIP), typeof(SM_BUILD_RESULT));
            Register(typeof(CM_UPGRADE_GOLD_COLLECTOR), typeof(SM_UPGRADE_BUILDING_RESULT));
            Register(typeof(CM_UPGRADE_GOLD_STORAGE), typeof(SM_UPGRADE_BUILDING_RESULT));
            Register(typeof(CM_UPGRADE_BUILDING), typeof(SM_UPGRADE_BUILDING_RESULT));
            Register(typeof(CM_SHIP_UPGRADE), typeof(SM_BUILD_RESULT));
            Register(typeof(CM_INSTANT_BUILD), typeof(SM_INSTANT_BUILD));

            // Either of the two responses ends the wait for this request.
            Register(typeof(CM_REQUEST_GACHA), typeof(SM_GACHA_FAILED), typeof(SM_GACHA_SUCCEES));

            // The same type sits on both sides, so the block ends when a packet of that type
            // arrives at OnPacket.
            Register(typeof(MechsOrderUpdate), typeof(MechsOrderUpdate));
            Register(typeof(CM_ASSEMBLE_MECH), typeof(SM_ASSEMBLE_MECH));
            Register(typeof(CM_DISASSEMBLE_MECH), typeof(SM_DISASSEMBLE_MECH));
            Register(typeof(EquippedMechPartUpdate), typeof(MechPartSwitchInfo));
            Register(typeof(CM_ENHANCE_MECH_PART), typeof(SM_MECH_PART_ENHANCE_RESULT));
            Register(typeof(CM_REQUEST_REFUEL), typeof(SM_REFUEL_RESPONSE));
            Register(typeof(CM_MECH_PAINT), typeof(SM_MECH_PAINT_RESULT));

            Register(typeof(CM_VENDOR_BUY), typeof(SM_VENDOR_BUY_RESULT));

            Register(typeof(CM_RESET_TECHNOLOGIES), typeof(SM_RESET_TECHNOLOGIES));
            Register(typeof(CM_BUY_TECHNOLOGY), typeof(SM_BUY_TECHNOLOGY));

            //purchases
            Register(typeof(CM_GOOGLE_IAB_VERIFY_TRANSACTION), typeof(SM_GOOGLE_IAB_TRANSACTION_RESPONSE));

            Register(typeof(CM_CONNECT_TO_FACEBOOK), typeof(SM_FACEBOOK_CONNECTION_RESPONSE));
        }

        private void Register(Type blockingType, params Type[] unblockingTypes)
        {
            // Uses indexer assignment, so registering a request type again replaces its earlier
            // response set.
            this.blockingPackets[blockingType] = new HashSet<Type>(unblockingTypes);
        }

        public void Initialize()
        {
            connection.OnPacketSentEvent += OnPacketSent;
            connection.OnDisconnectedEvent += OnDisconnected;

            // On each tick while blocked, the waiting popup appears once after 3 s and the block
            // is lifted after 20 s. Example: a block at 10.0 s shows the popup on the first tick
            // past 13.0 s and unblocks on the first tick past 30.0 s.
            ged.OnTick += () =>
                              {
                                  if (currentlyBlocking != null)
                                  {
                                      float time = Time.time;
                                      if (popupController == null && blockStartTime + POPUP_TIME < time)
                                      {
                                          popupController = popupService.DisplayBlockingPopup(new LocalizedMessage(LocalizedString.LBL_WAITING_FOR_SERVER_RESPONSE));
                                      }

                                      if (blockStartTime + TIME_OUT < time)
                                      {
                                          UnBlock();
                                      }
                                  }
                              };
        }

        private void OnPacketSent(Packet packet)
        {
            Type type = packet.GetType();
            // A second mapped request sent during a block is ignored, so only responses to the
            // first request unblock.
            if (currentlyBlocking == null && blockingPackets.ContainsKey(type))
            {
                Block(type);
            }
        }

        private void OnDisconnected()
        {
            UnBlock();
        }

        [PacketListener]
        private void OnPacket(Packet packet)
        {
            // currentlyBlocking only ever holds a key added by Register, so the dictionary lookup
            // finds an entry.
            if (currentlyBlocking != null && blockingPackets[currentlyBlocking].Contains(packet.GetType()))
            {
                Debug.Log("[GUI UNBLOCK] Got response " + packet.GetType() + " unblocking whole UI");
                UnBlock();
            }
        }

        private void Block(Type type)
        {
            Debug.Log("[GUI BLOCK] Blocking whole UI and waiting for response for " + type.FullName);
            currentlyBlocking = type;
            blockStartTime = Time.time;

            guiService.SetWholeGuiEnabled(false);
        }

        private void UnBlock()
        {
            // Once the GUI is released, later calls from the timeout, disconnect or response paths
            // have no effect.
            if (currentlyBlocking != null)
            {
                currentlyBlocking = null;

                guiService.SetWholeGuiEnabled(true);
                if (popupController != null)
                {
                    // Destroying the popup and clearing the reference lets the next block show a
                    // new popup.
                    popupController.Destroy();
                    popupController = null;
                }
            }
        }
    }
}
