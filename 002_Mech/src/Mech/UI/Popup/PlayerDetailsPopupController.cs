/*
 * Shows another player's profile and that player's mechs grouped by ship, inside a popup.
 * SetPlayerId stores the player, stamps the request time and sends a detail request; until the
 * reply arrives, UpdateUI shows the loading group. The SM_DETAILED_OTHER_PLAYER_INFO listener
 * fills the player fields and the ship-to-mech map, sets hasDetails and redraws. The next and
 * previous buttons step through the mechs across ship boundaries. Disabling or closing clears the
 * data, and resetting requestTime makes any mech model finished after that be destroyed.
 */
namespace Mech.UI.Popup
{
    using System;
    using System.Collections.Generic;
    using Toolbox.DependencyInjection;
    using Toolbox.UI.Popup;
    using ToolboxScripts.UI;
    using UI.Views;
    using UI.Views.Mech;
    using UnityEngine;

    public class PlayerDetailsPopupController : PopupController
    {
        [Inject] private Mech2DUIController mechUIController = null;
        [Inject] private Model.MechParts.MechFactory mechFactory = null;
        [Inject] private Toolbox.Network.Connection connection = null;
        [Inject] private GameData.AlliesService AlliesService = null;
        [Inject] private Toolbox.Network.Packets.DefaultPacketReceivedService packetReceivedService = null;
        private long playerOid = 0;

        private bool hasDetails = false;
        /// <summary>
        /// Outer key is a ship position from 0 to ship count minus 1, inner key a mech position
        /// within that ship from 0 upward; null until a reply is handled and again after clearing.
        /// </summary>
        private Dictionary<int, Dictionary<int, Mech.Model.MechParts.Mech>> mechs;
        /// <summary>
        /// Current position in mechs; the buttons move it and OnSelectMech wraps it back into
        /// range.
        /// </summary>
        private int shipIndex = 0, mechindex = 0;
        private long galaxyId;
        private Model.Galaxy.Faction galaxyWarSide;
        private string playerName;
        private Facebook.FacebookUserInfo fbUserInfo;
        private long lastOnlineTime;

        /// <summary>
        /// Server time of the current request; zero after clearing, so it identifies whether a mech
        /// built for an earlier request is still wanted.
        /// </summary>
        long requestTime = 0;

        public override string ViewFilePath
        {
            get { return "Popups/PlayerDetailsPopup"; }
        }

        protected override void InitializeController()
        {
            this.RegisterSubViewController(this.mechUIController, PlayerDetailsPopupElement.subview_mech_card);
            // The factory creates this popup, so its listener is not among the injector's.
            this.packetReceivedService.RegisterPacketListeners(this);
        }

        public override void Destroy()
        {
            this.packetReceivedService.UnregisterPacketListeners(this);
            base.Destroy();
        }

        public void SetPlayerId(long playerOid)
        {
            this.playerOid = playerOid;
            // Stamped before sending, so mechs created for any earlier request see a different
            // value and drop their models.
            this.requestTime = MilaDex.Toolbox.Util.DateUtil.ServerTime.GetServerTime();
            this.connection.SendPacket(new Network.Packets.CM_DETAILED_OTHER_PLAYER_INFO() { playerOid = playerOid });

            // Shows the loading group if the view already exists; otherwise OnEnabled draws it
            // later.
            this.UpdateUI();
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            this.UIView.SetButtonHandler(PlayerDetailsPopupElement.btn_back,
                (a) => { ClearDetailsInfo(); this.Destroy(); }, 0);

            // The field is changed first and OnSelectMech then pulls an out-of-range value back
            // into range; the argument itself is not read.
            this.UIView.SetButtonHandler(PlayerDetailsPopupElement.btn_next,
                (a) => OnSelectMech(mechindex++), 0);
            this.UIView.SetButtonHandler(PlayerDetailsPopupElement.btn_previous,
                (a) => OnSelectMech(mechindex--), 0);

            this.UIView.SetButtonHandler(PlayerDetailsPopupElement.btn_join,
                (a) => OnJoinGalaxyWarClicked(), 0);

            this.UpdateUI();
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            ClearDetailsInfo();
        }

        private void OnJoinGalaxyWarClicked()
        {
            this.AlliesService.SendJoinGalaxyRequest(playerOid);
        }

        private void UpdateUI()
        {
            // SetPlayerId can run before the view exists, and a zero id means no player was set,
            // so there is nothing to draw yet.
            if (playerOid == 0 || UIView == null)
            {
                return;
            }

            if (this.hasDetails)
            {
                UIView.ShowElement(PlayerDetailsPopupElement.grp_details_loaded, true);
                UIView.ShowElement(PlayerDetailsPopupElement.grp_loading_details, false);
                UpdateDetails();
            }
            else
            {
                UIView.ShowElement(PlayerDetailsPopupElement.grp_details_loaded, false);
                UIView.ShowElement(PlayerDetailsPopupElement.grp_loading_details, true);
            }
        }

        private void UpdateDetails()
        {
            UpdatePlayerDetails();
            UpdateMechDetails();
        }

        private void UpdatePlayerDetails()
        {
            UIView.ShowElement(PlayerDetailsPopupElement.grp_galaxy, galaxyId > 0);
            if (galaxyId > 0)
            {
                UIView.SetLabel(PlayerDetailsPopupElement.lbl_galaxy_id, galaxyId);
                UIView.SetSprite(PlayerDetailsPopupElement.sprite_faction_icon,
                    Model.Galaxy.FactionMethods.GetFactionIcon(galaxyWarSide), false);

                long remainingTime;
                // Positive while the local player's galaxy-war join penalty is still running.
                remainingTime = GameData.GameContainer.Player.GalacticWar.JoinPenaltyEndTime - MilaDex.Toolbox.Util.DateUtil.ServerTime.GetServerTime();
                bool hasJoinPenalty = remainingTime > 0;
                bool alreadyInThisGalaxy = galaxyId == GameData.GameContainer.Player.GalacticWar.GalaxyWarId;
                // The penalty countdown and the join button exclude each other; both stay hidden
                // when the player is already in this galaxy.
                UIView.ShowElement(PlayerDetailsPopupElement.lbl_gw_join_penalty, hasJoinPenalty && !alreadyInThisGalaxy);
                UIView.SetLabel(PlayerDetailsPopupElement.lbl_gw_join_penalty,
                    Util.StringUtil.FormatDHMS(remainingTime, false));

                UIView.ShowElement(PlayerDetailsPopupElement.btn_join, !hasJoinPenalty && !alreadyInThisGalaxy);
            }

            UIView.SetLabel(PlayerDetailsPopupElement.lbl_ally_name, playerName);
            UIView.SetValue(PlayerDetailsPopupElement.lbl_mech_cnt, this.MechCount);
            UIView.SetValue(PlayerDetailsPopupElement.lbl_ship_cnt, mechs.Count);
            UIView.SetLabel(PlayerDetailsPopupElement.lbl_last_login_status, GetLastLoginInfo());
            // The avatar texture is set only when a URL comes back, so a null result leaves the
            // current texture in place.
            string avatarUrl = fbUserInfo.FacebookAvatar(180);
            if (avatarUrl != null)
            {
                UIView.SetTexture(PlayerDetailsPopupElement.texture_ally_details_avatar, avatarUrl);
            }
        }

        void UpdateMechDetails()
        {
            var shipCount = mechs.Count;
            // Assumes details are loaded and shipIndex is valid; an empty mechs map would fail
            // here.
            var currentMechCount = mechs[shipIndex].Count;

            // Labels are 1-based, so shipIndex 0 of 3 ships reads as 1 of 3.
            UIView.SetLabel(PlayerDetailsPopupElement.lbl_ship_number, shipIndex + 1, shipCount);
            UIView.SetLabel(PlayerDetailsPopupElement.lbl_mech_number, mechindex + 1, currentMechCount);

            mechUIController.Mech = mechs[shipIndex][mechindex];
        }

        private string GetLastLoginInfo()
        {
            long remainingTime;
            // Elapsed time since the player was last online, not a countdown.
            remainingTime = MilaDex.Toolbox.Util.DateUtil.ServerTime.GetServerTime() - lastOnlineTime;
            return Util.StringUtil.FormatDHMS(remainingTime, false);
        }

        private int MechCount
        {
            get
            {
                int count = 0;
                if (mechs != null)
                {
                    foreach (var item in this.mechs)
                    {
                        count += item.Value.Count;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Wraps across ships. With ships holding 3 and 2 mechs, next from ship 0 mech 2 makes
        /// mechindex 3, which is 3 or more, so it becomes ship 1 mech 0. Previous from ship 0 mech
        /// 0 makes mechindex -1, so the ship wraps to 1 and the mech becomes 1, the last one there.
        /// </summary>
        void OnSelectMech(int mechIndex)
        {
            if (mechindex < 0)
            {
                --shipIndex;
                if (shipIndex < 0)
                {
                    shipIndex = mechs.Count - 1;
                }

                mechindex = mechs[shipIndex].Count - 1;
            }
            else if (mechindex >= mechs[shipIndex].Count)
            {
                mechindex = 0;
                ++shipIndex;
                if (shipIndex >= mechs.Count)
                {
                    shipIndex = 0;
                }
            }

            UpdateUI();
        }

        #region data clean
        private void ClearDetailsInfo()
        {
            // Runs only once per loaded reply, so calls from both the back button and OnDisabled
            // do no double work.
            if (hasDetails)
            {
                ClearMechInfo();
                // Zeroing the request time makes the pending CreateMech callbacks destroy their
                // models when they run.
                requestTime = 0;
                hasDetails = false;
            }
        }

        private void ClearMechInfo()
        {
            if (mechs != null)
            {
                foreach (var item in mechs.Values)
                {
                    foreach (var mechItem in item.Values)
                    {
                        if (mechItem.Mech3D != null)
                        {
                            mechItem.Mech3D.Destroy();
                        }
                    }
                }

                mechs = null;
            }
        }
        #endregion

        #region net work handling
        [Toolbox.Network.Packets.PacketListener]
        void On_SM_DETAILED_ALLY_INFO(Network.Packets.SM_DETAILED_OTHER_PLAYER_INFO packet)
        {
            // Ignores replies that arrive while the popup is disabled or that belong to a
            // different player than the one last requested.
            if (this.IsEnabled && this.playerOid == packet.playerOid)
            {
                galaxyId = packet.galacticWarOid;
                galaxyWarSide = packet.gwFaction;
                playerName = packet.playerName;
                fbUserInfo = new Facebook.FacebookUserInfo(packet.facebookId);
                lastOnlineTime = packet.lastOnlineTime;

                // Captured per reply so each callback can tell whether the popup has since been
                // cleared or sent a new request.
                var requestTimeCopy = this.requestTime;

                Dictionary<long, Dictionary<int, Mech.Model.MechParts.Mech>> tmpMechs = new Dictionary<long, Dictionary<int, Mech.Model.MechParts.Mech>>();

                foreach (var item in packet.mechs)
                {
                    long shipOid = item.shipOid;
                    var mech = mechFactory.CreateMech(item, (playerMech) => {
                        // A mismatch means the popup moved on before the factory called back, so
                        // the model is destroyed.
                        if (requestTimeCopy != this.requestTime)
                        {
                            playerMech.Mech3D.Destroy();
                        }
                    });

                    if (!tmpMechs.ContainsKey(shipOid))
                    {
                        tmpMechs[shipOid] = new Dictionary<int, Mech.Model.MechParts.Mech>();
                    }

                    var mechList = tmpMechs[shipOid];
                    // Using the current count as the key numbers each ship's mechs 0, 1, 2 in
                    // packet order.
                    mechList[mechList.Count] = mech;
                }

                int index = 0;
                // Ship oids are replaced by positions 0 to n-1, in the order the temporary map
                // enumerates, so the buttons can step by index.
                mechs = new Dictionary<int, Dictionary<int, Mech.Model.MechParts.Mech>>();
                foreach (var item in tmpMechs)
                {
                    mechs[index] = item.Value;
                    index++;
                }

                shipIndex = 0;
                mechindex = 0;

                hasDetails = true;
                UpdateUI();
            }
        }

        #endregion
    }
}
