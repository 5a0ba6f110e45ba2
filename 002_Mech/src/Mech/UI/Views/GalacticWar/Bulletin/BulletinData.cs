/*
 * Holds the bulletin board state that survives between openings of the panel: a load flag, the
 * server's change counter, counts, the player's own message and the message list, keyed by
 * galactic war id.
 */
using Mech.Network.Packets;

namespace Mech.UI.Views.GalacticWar.Bulletin
{
	public class BulletinData
	{
		public bool DataLoaded;
		public int ChangesCount;
		public int MessagesCount;
		/// <summary>
		/// -1 until the first check copies in the current war id, so the first CheckDataUpdate
		/// always resets and loads in full.
		/// </summary>
		public long GalaxyWarId = -1;
		
		public BulletinMessagePacket PlayerMessage;
		public BulletinMessagePacket[] Messages;

		/// <summary>
		/// Clears everything except GalaxyWarId, so the caller sets the new id and then calls this
		/// method.
		/// </summary>
		public void Reset ()
		{
			DataLoaded = false;
			ChangesCount = 0;
			MessagesCount = 0;
			PlayerMessage = null;
			Messages = null;
		}
	}
}
