/*
 * Splits a mail packet's message into tab-separated fields; a null message yields an empty array
 * rather than an exception.
 */
using Mech.Network.Packets;

namespace Mech.Model.Mailbox
{
    public static class MailHelper
    {
        public const char SEPARATOR = '\t';

        public static string[] GetMessageElements(this MailPacket mail)
        {
            if (mail.message == null)
            {
                return new string[0];
            }
            return mail.message.Split(SEPARATOR);
        }
    }
}
