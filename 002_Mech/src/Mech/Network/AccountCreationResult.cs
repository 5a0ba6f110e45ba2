/*
 * Outcome codes for creating an account: one success and five kinds of failure.
 */
namespace Mech.Network
{
	public enum AccountCreationResult
	{
		SUCCESS,
		REF_NOT_EXIST,
		ERROR,
		NOT_HANDLED_AUTH_METHOD,
		FACEBOOK_AUTH_ERROR,
		KONGREGATE_AUTH_ERROR
	}
}
