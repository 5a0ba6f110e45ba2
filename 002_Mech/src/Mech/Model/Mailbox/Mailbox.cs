/*
 * Stores mail packets by mailOid and derives badge-style counts from them. Each count property
 * walks every stored mail on every read, using the MailTypeHelper predicates, so nothing is cached
 * and nothing can go stale after AddMail or RemMail. Cost is linear in the number of mails per
 * property read.
 */
using Mech.Network.Packets;
using System.Collections.Generic;

namespace Mech.Model.Mailbox
{
    public class MailBox
    {
        /// <summary>
        /// Keyed by mailOid, so one id maps to at most one packet; enumeration order of the values
        /// is not defined.
        /// </summary>
        private readonly Dictionary<long, MailPacket> mails = new Dictionary<long, MailPacket>();

        public int NewMailsTotal
        {
            get
            {
                var count = 0;
                foreach (var mail in Mails)
                {
                    // Counts unread mails of every type, unlike UnreadMessagesCount, which limits
                    // itself to MESSAGE.
                    if (mail.unread)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public int WarReportsCount
        {
            get
            {
                var count = 0;
                foreach (var mail in Mails)
                {
                    // Read or unread makes no difference to this count, nor to RewardsCount and
                    // ReferralBonusesCount.
                    if (mail.type.IsGalaxyWarReport())
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public int RewardsCount
        {
            get
            {
                var count = 0;
                foreach (var mail in Mails)
                {
                    if (mail.type.IsReward())
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public int ReferralBonusesCount
        {
            get
            {
                var count = 0;
                foreach (var mail in Mails)
                {
                    if (mail.type.IsReferralBonusMail())
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        public int UnreadMessagesCount
        {
            get
            {
                int count = 0;
                foreach (var mail in Mails)
                {
                    // Both conditions are needed: an unread reward or an already read MESSAGE is
                    // not counted here.
                    if (mail.type.IsMessage() && mail.unread)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public bool AddMail(MailPacket mail)
        {
            // A duplicate id leaves the first packet in place and reports false, so a repeated
            // packet is neither overwritten nor counted twice.
            if (mails.ContainsKey(mail.mailOid))
            {
                return false;
            }
            mails[mail.mailOid] = mail;
            return true;
        }

        public void RemMail(long mailOid)
        {
            // Removing an id that is not stored does nothing.
            mails.Remove(mailOid);
        }

        /// <summary>
        /// A live view over the dictionary values; adding or removing mails while enumerating it
        /// makes the enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerable<MailPacket> Mails { get { return mails.Values; } }
    }
}
