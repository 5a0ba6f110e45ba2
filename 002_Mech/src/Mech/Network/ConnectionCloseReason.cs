/*
 * Reasons a network connection is closed, from missing authentication to kicks and bans.
 */
namespace Mech.Network
{
	public enum ConnectionCloseReason
	{
		NOT_AUTHED,
		END_OF_HANDLING,
		ERROR,
		ENCRIPTION_ERROR,
		SOMEBODY_LOGGED_IN_ON_ACC,
		SERVER_RESTART,
		INCOMPATIBLE,
		KICK,
		BAN
	}
}
