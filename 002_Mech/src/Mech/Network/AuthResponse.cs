/*
 * Result codes for an authentication attempt; SUCCESS is value 0 and the default.
 */
namespace Mech.Network
{
	public enum AuthResponse
	{
		SUCCESS,
		FAILED,
		ERROR_OCCURED,
		CLIENT_OUT_OF_DATE,
		FACEBOOK_AUTH_ERROR,
		KONGREGATE_AUTH_ERROR,
		NOT_HANDLED_AUTH_METHOD,
		ACCOUNT_DOESNT_EXIST
	}
}
