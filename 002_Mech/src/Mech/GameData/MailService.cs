/*
 * Keeps the player's mailbox in sync with the server and sends mail actions. Incoming mail and
 * removals update GameContainer.Player.MailBox and raise GlobalEventDispatcher events. Outgoing
 * methods send removals and read marks, and start revenge battles once a local fuel check passes.
 */
using System.Collections.Generic;
using System.Linq;
using Mech.Config;
using Mech.Model.Mailbox;
using Mech.Network.Packets;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;

namespace Mech.GameData
{
    public class MailService
    {
        /**
         *  MechPopupService - Referenced to show the refuel popup when a revenge battle lacks fuel
         */
        [Inject]
        private MechPopupService popupService;

        [Inject]
        private Connection connection;

        [Inject]
        private GlobalEventDispatcher ged;



        #region Packet listeners
        /**
         * Received a new mail from the server
         */
        [PacketListener]
        void OnMailReceived(MailPacket mail)
        {
            MailBox mailBox = GameContainer.Player.MailBox;
            // MailAdded is raised only when the mailbox reports that it added the mail.
            if (mailBox.AddMail(mail))
            {
                ged.MailAdded(mail);
            }
        }

        [PacketListener]
        void OnMailRemove(SM_MAIL_REMOVE packet)
        {
            MailBox mailBox = GameContainer.Player.MailBox;

            // Each oid is removed locally and announced on its own, so listeners get one
            // MailRemoved event per mail.
            foreach (long mailOid in packet.mailOids)
            {
                mailBox.RemMail(mailOid);
                ged.MailRemoved(mailOid);
            }
        }

        #endregion Packet Listeners

        public void RemoveMails(params long[] mailOids)
        {
            connection.SendPacket(new CM_MAIL_REMOVE
            {
                activeShipOid = GameContainer.Player.SelectedShip.ShipUniqueId,
                mailOids = mailOids
            });
        }

        public void SetMailsRead(List<MailPacket> mails)
        {
            // The mails are marked read locally when the packet is built, before the server
            // confirms.
            long[] mailOids = new long[mails.Count()];
            int i = 0;
            foreach (MailPacket mail in mails)
            {
                mailOids[i++] = mail.mailOid;
                mail.unread = false;
            }
            connection.SendPacket(new CM_MAIL_READ {mailOids = mailOids});
        }

        public void RevengeBattle(long mailOid)
        {
            // The fuel rule is the same as in GalacticWarService.Battle: fuel below
            // MECH_FIGHT_COST_FUEL shows the refuel popup and sends nothing.
            if (GameContainer.Player.SelectedShip.Fuel < GameContainer.ClientConfig.Get<int>(ClientConfigKey.MECH_FIGHT_COST_FUEL))
            {
                popupService.DisplayRefuelPopup(true);
            }
            else
            {
                connection.SendPacket(new CM_REQUEST_REVENGE_BATTLE()
                {
                    mailOid = mailOid,
                    shipOid = GameContainer.Player.SelectedShip.ShipUniqueId
                });
            }
        }

    }
}
