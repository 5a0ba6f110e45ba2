// Stand-in for the game server: a mail in an account's mailbox, with the resources attached to it.
using Mech.Model.Mailbox;

namespace GameServer
{
  internal class MailState
  {
    internal long Oid;
    internal MailType Type;
    internal long Timestamp;
    internal bool Unread = true;
    internal string Sender = "";
    // Tab-separated parts, as the client's mail views read them.
    internal string Message = "";
    internal int Credits;
    internal int SmallTokens;
    internal int LargeTokens;
    internal int RareTokens;
    internal int UltraTokens;
    internal int Fuel;
    internal int Diamonds;
  }
}
